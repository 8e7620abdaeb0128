/*
 * Runs a one-off data fix in two passes over one context. The first pass adds a bank account for
 * each staff member who has none, saving after each add. The second pass walks every payment with
 * no bank account, ignoring query filters, and works out a school from related records. It then
 * links the payment to the bank account of that school's owner.
 */
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Migrators;

public class PaymentSchoolIdMigrator(
        IFactory<DataContext> dbFactory,
        Factory factory
    ) : BaseAPI(factory), IDataMigrator
{
    private readonly IFactory<DataContext> _dbFactory = dbFactory;

    public async Task Migrate(CancellationToken token)
    {
        using var _db = _dbFactory.New();
        _db.ChangeTracker.AutoDetectChangesEnabled = true;
        _db.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
        _db.ChangeTracker.LazyLoadingEnabled = true;

        // Existence is checked per staff member against saved rows, so a rerun adds no account for
        // staff who already have one.
        foreach (var item in _db.Set<Staff>())
        {
            var exist = await _db.Set<BankAccount>().AnyAsync(e => e.StaffId == item.Id, token);

            if (!exist)
            {
                _db.Set<BankAccount>().Add(new BankAccount()
                {
                    Name = item.Account.FullName,
                    Description = string.Format(Lang.BankAccount__0__personal__bankAccount_account, item.Account.FullName),
                    StaffId = item.Id,
                    Number = (string)new Id(item.Id)
                });

                await _db.SaveChangesAsync(token);
            }
        }

        // Detaches the staff and accounts tracked so far, so the payment pass starts with an empty
        // tracker.
        _db.ChangeTracker.Clear();

        foreach (var payment in _db.Set<Payment>().IgnoreQueryFilters()
            .Include(e => e.Item)
                .ThenInclude(e => e.Plan)
                    .ThenInclude(e => e.Campaign)
            .Include(e => e.Paycheck)
                .ThenInclude(e => e.Staff)
            .Where(e => e.BankAccountId == null))
        {
            var studentId = _db.Entry(payment).Property<long?>("StudentId").CurrentValue;
            var staffId = _db.Entry(payment).Property<long?>("StaffId").CurrentValue;
            var schoolId = _db.Entry(payment).Property<long?>("SchoolId").CurrentValue;

            var student = await _db.Set<Student>()
                .Include(e => e.School)
                .FirstOrDefaultAsync(e => e.Id == studentId, token);

            var staff = await _db.Set<Staff>()
                .Include(e => e.School)
                .FirstOrDefaultAsync(e => e.Id == staffId, token);

            var item = await _db.Set<InvoiceItem>()
                .Include(e => e.Student)
                    .ThenInclude(e => e.Account)
                .Include(e => e.Plan)
                    .ThenInclude(e => e.Campaign)
                .FirstOrDefaultAsync(e => e.Id == payment.ItemId, token);

            var paycheck = await _db.Set<Paycheck>()
                .Include(e => e.Staff)
                    .ThenInclude(e => e.Account)
                .FirstOrDefaultAsync(e => e.Id == payment.PaycheckId, token);

            // A stored SchoolId wins; otherwise the first non-null source in this order is used.
            // For example, a payment with no SchoolId or StaffId, whose StudentId points at a
            // student of school 3, gets 3.
            schoolId ??= staff?.SchoolId ?? student?.SchoolId ?? item?.Student?.SchoolId ?? item?.Plan?.Campaign?.SchoolId ?? paycheck?.Staff?.SchoolId;

            var school = await _db.Set<School>()
                .FirstOrDefaultAsync(e => e.Id == schoolId, token);

            // Payments with no resolvable school keep a null BankAccountId, so a rerun selects
            // them again.
            if (school != null)
            {
                // FirstAsync throws, ending the migration, if no staff of this school has the
                // owner's account.
                var bankAccount = await _db.Set<BankAccount>()
                    .FirstAsync(e =>
                        (e.Staff.SchoolId == school.Id && e.Staff.AccountId == school.OwnerId), token);

                payment.BankAccountId = bankAccount.Id;
                // Student owners take precedence over paycheck staff; if none is found, OwnerId
                // becomes null.
                payment.OwnerId = student?.AccountId ?? item?.Student?.AccountId ?? paycheck?.Staff?.AccountId;

                _db.Set<Payment>().Update(payment);

                await _db.SaveChangesAsync(token);
            }
        }
    }
}
