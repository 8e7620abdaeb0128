/*
 * Seeds grading systems and then education systems from StudyFaker into the database, skipping any
 * whose Number is already stored. Grading systems must be written first, because the education
 * systems are generated from the full grading list read back from the database, including rows
 * that existed before this run. Each new row is saved on its own and counted in _migrated under
 * its entity kind, so a rerun adds only what is missing.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Studies.Fakes;
using galneTra.Data.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Migrators;

public class EducationSystemMigrator : DataMigrator
{
    private readonly StudyFaker _studyFaker;

    public EducationSystemMigrator(StudyFaker studyFaker, Factory factory) : base(factory) => _studyFaker = studyFaker;

    protected override async Task Migrate(CancellationToken token)
    {
        // The context is created here and disposed in the finally block, so it is released even
        // when a save throws or the token is cancelled.
        var db = _dbFactory.New();

        try
        {
            db.ChangeTracker.AutoDetectChangesEnabled = true;

            db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;

            foreach (var gradingSystem in _studyFaker.GradingSystems())
            {
                var gradingExists = await db.Set<GradingSystem>().AnyAsync(e => e.Number == gradingSystem.Number, token);

                if (gradingExists) continue;

                db.Set<GradingSystem>().Add(gradingSystem);

                await db.SaveChangesAsync(token);

                _migrated.Increment(EntityKind.Of<GradingSystem>());
            }

            // Reading all grading systems after seeding gives the education generator both new and
            // earlier rows.
            var gradingSystems = await db.Set<GradingSystem>().ToListAsync(token);

            foreach (var educationSystem in _studyFaker.EducationSystems(gradingSystems))
            {
                var educationExists = await db.Set<EducationSystem>().AnyAsync(e => e.Number == educationSystem.Number, token);

                if (educationExists) continue;

                db.Set<EducationSystem>().Add(educationSystem);

                await db.SaveChangesAsync(token);

                _migrated.Increment(EntityKind.Of<EducationSystem>());
            }
        }
        finally
        {
            if (db != null) await db.DisposeAsync();
        }
    }
}
