/*
 * Backfills two Payment fields in sequence over one DataContext. First, each payment without an
 * owner gets its CreatedBy as OwnerId. Then each payment that has a staff member but no school
 * gets that staff member's SchoolId. Every change is saved per row.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Standard.Migrators
{
    public class HaveOwnerMigrator : BaseAPI, IDataMigrator
    {
        private readonly IFactory<DataContext> _dbFactory;

        public HaveOwnerMigrator(
            IFactory<DataContext> dbFactory,
            Factory factory)
            : base(factory)
        {
            _dbFactory = dbFactory;
        }


        public async Task Migrate(CancellationToken token)
        {
            using DataContext db = _dbFactory.New();

            List<Payment> payments1 = await db.Set<Payment>()
                .Where(e => e.OwnerId == null)
                .ToListAsync(token);

            foreach (Payment item in payments1)
            {
                // The creator becomes the owner. Payments that already have an OwnerId are never
                // loaded here.
                item.OwnerId = item.CreatedBy;

                db.Set<Payment>().Update(item);

                await db.SaveChangesAsync(token);
            }

            // This drops the payments tracked by the first pass before the second query loads
            // payments again.
            db.ChangeTracker.Clear();

            List<Payment> payments2 = await db.Set<Payment>()
                .Where(e => e.SchoolId == null && e.StaffId != null)
                .ToListAsync(token);

            foreach (Payment item in payments2)
            {
                Staff staff = await db.Set<Staff>()
                    .FirstOrDefaultAsync(e => e.Id == item.StaffId, token);

                // A StaffId with no matching Staff row leaves the payment unchanged, so a later
                // run will select it again.
                if (staff != null)
                {
                    item.SchoolId = staff.SchoolId;

                    db.Set<Payment>().Update(item);

                    await db.SaveChangesAsync(token);
                }
            }
        }
    }
}
