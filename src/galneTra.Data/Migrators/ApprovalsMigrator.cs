/*
 * Backfills approval data for students, then for enrollments, that were created before 19 November
 * 2023 and never approved, copying each record's creation time and creator into its approval
 * fields. One tracked context is used, with one save per entity type.
 */
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Migrators;

public class ApprovalsMigrator(
    IFactory<DataContext> dbFactory,
    Factory factory) : BaseAPI(factory), IDataMigrator
{
    private readonly IFactory<DataContext> _dbFactory = dbFactory;

    public async Task Migrate(CancellationToken token)
    {
        using var db = _dbFactory.New();
        db.ChangeTracker.AutoDetectChangesEnabled = true;
        db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;

        // Only records created strictly before midnight UTC on this date are changed; later
        // unapproved records stay pending.
        var nov19= new DateTimeOffset(2023, 11, 19, 0, 0, 0, TimeSpan.Zero);

            
        var students = await db.Set<Student>().Where(e => e.ApprovedOn == null && e.CreatedOn < nov19).ToListAsync(token);

        foreach (var student in students)
        {
            student.ApprovedOn = student.CreatedOn;
            student.ApprovedBy = student.CreatedBy;
            db.Set<Student>().Update(student);
        }

        // One save writes all student updates together, and clearing the tracker detaches the
        // students so the next save handles only enrollments.
        await db.SaveChangesAsync(token);
        db.ChangeTracker.Clear();

        var enrollments = await db.Set<Enrollment>().Where(e => e.ApprovedOn == null && e.CreatedOn <nov19).ToListAsync(token);
        foreach (var enrollment in enrollments)
        {
            enrollment.ApprovedOn = enrollment.CreatedOn;
            enrollment.ApprovedBy = enrollment.CreatedBy;
            db.Set<Enrollment>().Update(enrollment);
        }

        await db.SaveChangesAsync(token);

    }
}
