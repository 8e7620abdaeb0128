/*
 * Gives every staff member without a job position reference one, reusing a position that already
 * points at that staff member or creating an empty one with only StaffId set. Each staff row is
 * saved separately.
 */
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Migrators;

public class JobPositionMigrator(
    IFactory<DataContext> dbFactory,
    Factory factory) : BaseAPI(factory), IDataMigrator
{
    private readonly IFactory<DataContext> _dbFactory = dbFactory;

    public async Task Migrate(CancellationToken token)
    {
        using var db = _dbFactory.New();
          var staffs= await db.Set<Staff>().Where(e => e.JobPositionId == null).ToListAsync(token);
          foreach (var staff in staffs)
          {
              // If several positions point at the same staff member, whichever is returned first
              // is used.
              var job = await db.Set<JobPosition>().FirstOrDefaultAsync(e=>e.StaffId==staff.Id,token);
              if (job == null)
              {
                  job= new JobPosition
                  {
                      StaffId = staff.Id
                  };
                  
                  db.Set<JobPosition>().Add(job);
                  // The new position is saved first so that its Id is set before it is assigned to
                  // the staff row.
                  await db.SaveChangesAsync(token);
              }

              staff.JobPositionId = job.Id;
              db.Set<Staff>().Update(staff);
              await db.SaveChangesAsync(token);
          }
    }
}
