/*
 * Creates a principal and a bank-deposit settlement account for the owner's staff record of each
 * school that has no settlement account yet. For each such school it looks up the owner's staff
 * record and saves both accounts together.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Data.Migrators;

public class StaffBankAccountCreatorMigrator : BaseAPI, IDataMigrator
{
    readonly IFactory<DataContext> _dbFactory;
    
    public StaffBankAccountCreatorMigrator(IFactory<DataContext> dbFactory,Factory factory) : base(factory)
    {
        _dbFactory = dbFactory;
    }

    public async Task Migrate(CancellationToken token)
    {
        {
            using var db = _dbFactory.New();
            // AsEnumerable runs this filter in memory, so one Any query is issued per school. A
            // school qualifies when no settlement account's staff record matches both the school
            // and its owner's account.
            foreach (var item in db.Set<School>().AsEnumerable().Where(e => !db.Set<BankAccount>().Any(a => a.Staff!.SchoolId == e.Id && a.Staff.AccountId == e.OwnerId && a.IsSettlement)))
            {
                // Schools whose owner has no staff record there are skipped without accounts.
                var staff = await db.Set<Staff>().FirstOrDefaultAsync(e => e.SchoolId == item.Id && e.AccountId == item.OwnerId,token);
                if(staff is not null)
                {
                    // The two account numbers differ only by the S or B prefix before the school
                    // and staff Id forms.
                    db.Add(new BankAccount()
                    {
                        Name = Lang.Principal_Account,
                        Description = string.Format(Lang.Migrate__0__bankAccount_account,item.Name),
                        StaffId = staff.Id,
                        IsSettlement = true,
                        Number = $"S{new Id(item.Id)}{new Id(staff.Id)}"
                    });
                    
                    db.Add(new BankAccount()
                    {
                        Name = Lang.Bank,
                        Description = string.Format(Lang.Account__0__total_bank_deposits_,item.Name),
                        StaffId = staff.Id,
                        IsSettlement = true,
                        Number = $"B{new Id(item.Id)}{new Id(staff.Id)}"
                    });

                    // One save per school commits both accounts together.
                    await db.SaveChangesAsync(token);
                }
            }
        }
    }
}
