/*
 * Streams a school's bank account models to the caller, then fills gaps by creating accounts
 * through FinanceService. The caller's staff record in the school decides what is listed. After
 * the stored accounts, a school settlement account is created if none exists, and the caller's own
 * account is created if none was streamed.
 */
using System.Runtime.CompilerServices;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.ViewModels.Finances.BankAccounts.Forms;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

using Controller = galneTra.Platform.API.ApiController<BankAccount, BankAccountModel, CreateBankAccountForm, UpdateBankAccountForm, BankAccountController>;

public class BankAccountController(FinanceService finances, Factory factory) : Controller(factory)
{
    private readonly FinanceService _finances = finances;

    public async IAsyncEnumerable<BankAccountModel> Query(Id schoolId, [FromQuery] bool includeAll, [FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        queryFilter.NormalizePaging();
        var accountId = _account.Id;
            
        var school = await _repository.Of<School>().FirstAsync(schoolId, token);
        var staff = await _repository.Of<Staff>().FirstAsync(e => e.AccountId == accountId && e.SchoolId == school.Id, token);
        var addBankAccount = false;
        var isSudo = false;
        
        // Without includeAll, only the caller's own accounts match. With includeAll, every account
        // whose staff belongs to the school matches.
        await foreach (var model in Query(queryFilter, e => (e.StaffId == staff.Id || (e.Staff.SchoolId == school.Id && includeAll)) && (e.StaffId == staff.Id || e.Entries.Any() || includeAll),
                          e => e.Include(v => v.Staff).ThenInclude(v => v.Account)
                          .OrderByDescending(v => v.Staff.Account.FirstName)))
        {
            // A settlement account in the stream does not count as the caller's own account, even
            // when its StaffId is the caller's.
            if (model.IsSettlement)
                isSudo = true;
            else if (model.StaffId == staff.Id)
                addBankAccount = true;
            
            yield return model;
        }
        
        // isSudo only reflects the streamed results, so this database check still finds settlement
        // accounts the page filter left out.
        if (!isSudo && !await _repository.Of<BankAccount>().AnyAsync(e => e.Staff.SchoolId == school.Id && e.IsSettlement, token: token))
        {
            // Settlement accounts are re-read after creation and yielded only if the service
            // reports success.
            var response = await _finances.CreateSchoolBankAccount(school.Id, token);
            if (response.IsOk())
                foreach (var entity in _repository.Of<BankAccount>().Where(e => e.Staff.SchoolId == school.Id && e.IsSettlement))
                    yield return Map<BankAccountModel>(entity);
        }
        
        if (!addBankAccount)
        {
            var response = await _finances.CreateBankAccount(staff.Id, token: token);
            // Failure ends the stream quietly, and models already yielded stay with the caller.
            if (response.IsFailure())
                yield break;
            
            yield return Map<BankAccountModel>(await _repository.Of<BankAccount>().FirstAsync(e => e.StaffId == staff.Id, token));
        }
    }
}
