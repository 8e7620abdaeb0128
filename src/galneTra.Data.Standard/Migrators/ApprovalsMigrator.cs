/*
 * Gives every student that has a status or no approval id an approved approval and clears its
 * status, then gives every staff member with no approval an approved one. A new approval is
 * created on the record's school when none exists, and one is saved after each record. Both passes
 * share one context, with the change tracker cleared between them.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Standard.Migrators
{
    public class ApprovalsMigrator : BaseAPI, IDataMigrator
    {
        private readonly IFactory<DataContext> _dbFactory;

        public ApprovalsMigrator(IFactory<DataContext> dbFactory, Factory factory)
            : base(factory)
        {
            _dbFactory = dbFactory;
        }

        public async Task Migrate(CancellationToken token)
        {
            using var context = _dbFactory.New();

            var studentsWithoutApproval = await context.Set<Student>()
                .Include(e => e.Approval)
                    .ThenInclude(a => a.Operation)
                .Where(e => (e.Status != null) || (e.ApprovalId == null))
                .ToListAsync(token);

            foreach (var student in studentsWithoutApproval)
            {
                student.Approval ??= new Approval { SchoolId = student.SchoolId, Operation = new Operation() };
                // An approval can exist without an operation, so one is ensured before its state
                // is set.
                student.Approval.Operation ??= new Operation();
                student.Approval.Operation.State = ActionState.Approved;
                student.Status = null;
                context.Set<Student>().Update(student);
                // Saving inside the loop commits each student on its own, so a failure or
                // cancellation partway leaves earlier students already migrated.
                await context.SaveChangesAsync(token);
            }

            // Detaches all tracked students so the staff pass starts from an empty tracker.
            context.ChangeTracker.Clear();

            var staffWithoutApproval = await context.Set<Staff>()
                .Where(e => e.Approval == null)
                .ToListAsync(token);

            foreach (var staff in staffWithoutApproval)
            {
                staff.Approval ??= new Approval { SchoolId = staff.SchoolId, Operation = new Operation() };
                staff.Approval.Operation ??= new Operation();
                staff.Approval.Operation.State = ActionState.Approved;
                context.Set<Staff>().Update(staff);
                await context.SaveChangesAsync(token);
            }

            await context.SaveChangesAsync(token);
        }
    }
}
