/*
 * Serves account books over HTTP on top of a generic API controller base, adding lookups by owning
 * entity, a filtered list and a payment-setting summary. Both entity-route actions first turn the
 * route's entity and id into a book id through IAccountBookService.GetBook. Get then loads the
 * book with its bank, checks read access and flags whether it is the current account's staff book.
 * Query orders the books with that staff book first, then its organization's book, then by name.
 */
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
using galneTra.Platform.Models.Hr;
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
        // FirstAsync throws when no book has this id; NotFound is returned only when the book
        // exists but CanRead denies it.
        var entry = await _repository.Of<AccountBook>()
            .Include(e => e.Bank)
            .FirstAsync(e => e.Id == (long)id, token);

        var canRead = await CanRead(entry);

        // AccountBookModel carries the book's own fields; IsMine marks the caller's staff book.
        var accountId = _account.Id;
        return !canRead ? NotFound : OkAt(Map(entry, new AccountBookModel
        {
            IsMine = await _repository.Of<Staff>(true).AnyAsync(e => e.AccountId == accountId && e.AccountBookId == entry.Id, token)
        }));
    }
    [HttpGet("{entity:required}/{entityId}")]
    public async Task<IActionResult> Get([FromRoute] string entity, [FromRoute] Id entityId, CancellationToken token)
    {
        var book = await _accountBooks.GetBook(new EntityKind(entity), entityId, token);

        // Reuses the id-based Get, so the access check and the IsMine flag apply here too.
        return await Get(book, token);
    }
    public async IAsyncEnumerable<AccountBookModel> Query([FromQueryCase("includeEmpty")]bool includeEmpty, [FromQuery]QueryFilter queryFilter, 
        [EnumeratorCancellation] CancellationToken token)
    {
        var accountId = _account.Id;
        long? organizationId = queryFilter.OrganizationId;
        // Takes the first staff row of the current account, limited to the filter's organization
        // when one is given. It is null when there is none, and then nothing is returned.
        var staff = await _repository.Of<Staff>(true)
            .Where(e => e.AccountId == accountId && (organizationId == null || e.OrganizationId == organizationId))
            .Select(e => new { e.AccountBookId, OrganizationAccountBookId = e.Organization.AccountBookId })
            .FirstOrDefaultAsync(token);

        var canRead = await CanRead(organizationId);

        List<AccountBook> entries = null;

        // Booleans sort false before true, so descending puts matches first: with staff book 7 and
        // organization book 3, book 7 comes first, then book 3, then the rest by name.
        Func<IQueryable<AccountBook>, IQueryable<AccountBook>> queryable = e =>
            e.OrderByDescending(v => v.Id == staff.AccountBookId)
                .ThenByDescending(v => v.Id == staff.OrganizationAccountBookId)
                .ThenBy(v => v.Name);

        // Without includeEmpty or any filter, the source becomes a query that matches nothing, so
        // the result is empty.
        if(canRead && staff is not null)
            entries = await queryable(includeEmpty || queryFilter.HasFilter() ? _repository.Query(queryFilter, v => organizationId == null || v.OrganizationId == organizationId) : _repository.Where(v => false)).Include(e => e.Bank).ToListAsync(token);

        // entries is still null when access is denied or no staff row was found, and then the
        // stream ends without yielding anything.
        if (entries == null)
            yield break;

        foreach (var e in entries) yield return Map(e, new AccountBookModel { IsMine = e.Id == staff.AccountBookId });
    }
    [HttpGet("setting/{entity:required}/{entityId}")]
    public async Task<AccountBookSetting> Setting([FromRoute] string entity, [FromRoute] Id entityId, CancellationToken token)
    {
        var accountBookId = await _accountBooks.GetBook(new EntityKind(entity), entityId, token);

        // Both values come from the organization's own account book and legal profile, not from
        // the book that was looked up. LegalProfileState is null when the organization has no
        // legal profile.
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

        // HasLegalProfile is true only for the Approved state. A null state or any other state
        // gives false.
        return new AccountBookSetting
        {
            HasBankAccount = state.PaystackAccountCode != null,
            HasLegalProfile = state.LegalProfileState == ActionState.Approved
        };
    }
}
