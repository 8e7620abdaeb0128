using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Payments;
using galneTra.Security.Standard.Models.Policy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;

namespace galneTra.Academics.Finance;

public abstract class AccountBookController(IAccountBookService accountBooks, Factory factory)
    : ApiController<AccountBook, AccountBookModel, AccountBookCreateForm, AccountBookUpdateForm, AccountBookController>(factory)
{
    private readonly IAccountBookService _accountBooks = accountBooks;
    public async Task<IActionResult> Get(Id id, CancellationToken token)
    {
        var entry = await _repository.Of<AccountBook>()
            .First(e => e.Id == id, token);

        var canRead = await CanRead(entry);

        return !canRead? NotFound() : Ok(AsData(entry, new()
        {
            CanRead = canRead,
            PaystackAccountCode = await _authContext.Context(this)
                .Require(new PolicyContext<AccountBook>(Operation.Read, entry))
                .NoContent()
                .Then((s, t) => Task.FromResult(new ActionMessage<ActionState, string>(ActionState.Continue, entry.Bank?.PaystackAccountCode)), e => [e.Forbidden()])
                .Then((s, t) => Organizations.First(e => e.Id == entry.Organization.Id, [s.Id], [nameof(Organization.LegalProfile.Approval.Operation.State)])
                    .Then(e => 
                    {
                        if(e.LegalProfile?.Approval?.Operation?.State != ActionState.Approved)
                            return ActionMessage.Of(ActionState.Break, null as string);
                        return ActionMessage.Of(ActionState.Continue, entry.Bank?.PaystackAccountCode);
                    }, [e => e.Forbidden()], [nameof(Organization.LegalProfile.Approval.Operation.State)]), t)
                .ContinueWith(e => e.Data, token),
            CanCreateInvoice = await _authContext.Context(this).Require(new PolicyContext<Transaction>(Operation.Create)).Then()
        }));
    }
    [HttpGet("{entity:required}/{entityId}")]
    public async Task<IActionResult> Get([FromRoute] string entity, [FromRoute] Id entityId, CancellationToken token)
    {
        var book = await _accountBooks.GetBook(new(entity), entityId, token);

        return await Get(book, token);
    }
    public async IAsyncEnumerable<AccountBookModel> Query([FromQueryCase("includeEmpty")]bool includeEmpty, [FromQuery]QueryFilter queryFilter, 
        [EnumeratorCancellation] CancellationToken token)
    {
        var (accountId, staff) = await _accountBooks.GetBook(User.Auth(), token);

        var canRead = await CanRead(entry: null);

        IEnumerable<(AccountBook AccountBook, long BalanceBinding, long StaffBalanceBinding)> entries = null;

        Func<IQueryable<AccountBook>, IQueryable<AccountBook>> queryable = e =>
            e.OrderByDescending(v => v.Id == staff.AccountBookId)
                .ThenByDescending(v => v.Id == staff.OrganizationAccountBookId)
                .ThenBy(v => v.Name);

        if(canRead)
            entries = await GetBooks(e => queryable(includeEmpty || queryFilter.HasFilter() ? e.Query(queryFilter) : e.Where(v => false)), [ e => e.Bank], token);

        if (entries == null)
            yield break;

        foreach (var (e, b, s) in entries) yield return AsData(e, context =>
        {
            context.CanRead = canRead;
            return Task.CompletedTask;
        });
    }
    [HttpGet("setting/{entity:required}/{entityId}")]
    public async Task<AccountBookSetting> Setting([FromRoute] string entity, [FromRoute] Id entityId, CancellationToken token)
    {
        var accountBookId = await _accountBooks.GetBook(new(entity), entityId, token);

        var state = await _repository.Of<AccountBook>(true)
            .Where(e => e.Id == accountBookId)
            .Select(e => new
            {
                e.Organization.AccountBook
                    .Bank
                    .PaystackAccountCode,
                LegalProfileState = e.Organization.LegalProfileId == null ? (ActionState?)null : e.Organization.LegalProfile
                    .Approval.Operation.State
            })
            .FirstAsync(token);

        return new AccountBookSetting
        {
            HasBankAccount = state.PaystackAccountCode != null,
            HasLegalProfile = state.LegalProfileState == ActionState.Approved
        };
    }
}
