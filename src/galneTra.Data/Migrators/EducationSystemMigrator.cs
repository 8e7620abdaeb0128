/*
 * Seeds missing grading and education systems from the faker's lists, then gives every track that
 * has no education system a new one of its own. Seeding matches on Number, so a rerun adds only
 * entries whose number is absent. Education systems are built from the grading systems as stored
 * after the first loop, so they can refer to saved rows. Each new track system takes its name,
 * study system and duration from the track, its level from the track's school, and its grading
 * system from the track's maximum score.
 */
using galneTra.Data.Generator;
using galneTra.Data.Generator.Fakes;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Migrators;

public class EducationSystemMigrator(
    IFactory<DataContext> dbFactory,
    StudyFaker studyFaker,
    Factory factory) : BaseAPI(factory), IDataMigrator
{
    private readonly IFactory<DataContext> _dbFactory = dbFactory;
    private readonly StudyFaker _studyFaker = studyFaker;
    public async Task Migrate(CancellationToken token)
    {
        using var db = _dbFactory.New();
        db.ChangeTracker.AutoDetectChangesEnabled = true;
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;


        foreach (var gradingSystem in _studyFaker.GradingSystems())
        {

            var gs = await db.Set<GradingSystem>().AnyAsync(e => e.Number == gradingSystem.Number, token);

            if (!gs)
            {
                db.Set<GradingSystem>().Add(gradingSystem);
                await db.SaveChangesAsync(token);
            }
        }

        foreach (var educationSystem in _studyFaker.EducationSystems(await db.Set<GradingSystem>().ToListAsync(token)))
        {
            var bs = await db.Set<EducationSystem>().AnyAsync(e => e.Number == educationSystem.Number, token);

            if (!bs)
            {
                db.Set<EducationSystem>().Add(educationSystem);
                await db.SaveChangesAsync(token);
            }
        }

        // FirstAsync throws if no grading system has number 10N or 20N, which stops the migration
        // before any track is changed.
        var tenNGradingSystem = await db.Set<GradingSystem>().FirstAsync(e => e.Number == "10N", token);
        var twentyNGradingSystem = await db.Set<GradingSystem>().FirstAsync(e => e.Number == "20N", token);

        var tracks = await db.Set<Track>().Where(e => e.EducationSystemId == null).ToListAsync(token);

        foreach (var item in tracks)
        {
            // A track whose SchoolId matches no school makes FirstAsync throw and stops the
            // migration at that track.
            var school = await db.Set<School>().FirstAsync(e => e.Id == item.SchoolId, token);
            // Example: a track with MaxScore 10 gets the 10N system, and any other score, such as
            // 20 or 15, gets 20N.
            var educationSystem = new EducationSystem
            {
                Name = item.Name,
                Level = school.Level,
                StudySystem = item.StudySystem,
                Duration = item.Duration,
                LevelName = school.Level.GetName(),
                GradingSystemId = item.MaxScore == 10d ? tenNGradingSystem.Id : twentyNGradingSystem.Id
            };

            db.Set<EducationSystem>().Add(educationSystem);
            // The education system is saved before its Id is copied to the track, and a second
            // save writes the track's new link.
            await db.SaveChangesAsync(token);
            item.EducationSystemId = educationSystem.Id;
            _ = await db.SaveChangesAsync(token);
        }
    }
}
