/*
 * Serves bank accounts through the shared API controller: creating, patching, fetching and
 * searching them, plus a list of bank names with labels. Creating an account also attaches an
 * approval operation and adds an opening account book to the same context. That book's page number
 * comes after the highest page among books whose bank shares the account's country. Searches can
 * be narrowed to one organization through its account books and are sorted by name, and the bank
 * list is built by streaming those search results.
 */
using System.Runtime.CompilerServices;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Finance;

public class BankAccountController(Factory factory) : ApiController<BankAccount, BankAccountModel, BankAccountCreateForm,
    BankAccountUpdateForm, BankAccountController>(factory) {
    public new Task<IActionResult> Add(BankAccountCreateForm form, CancellationToken token) {
        return AddAsync(form, async entry => {
            // The form's CountryId names a Country (an enum, not a table).
            var country = (Country)entry.CountryId;
            // FirstOrDefaultAsync gives null when no year is marked current; the fallback further
            // down covers that case.
            var financialYear = await _repository.Db().Set<FinancialYear>().FirstOrDefaultAsync(v => v.IsCurrent, token);
            // Takes the highest page among books whose bank is in the same country, or 0 if there
            // are none. The pre-increment below then gives the new book page 1, or page 5 when the
            // highest is 4.
            var pageNumber = await _repository.Db().Set<AccountBook>().Where(v => v.Bank.CountryId == entry.CountryId)
                .MaxAsync(v => (int?)v.PageNumber, token) ?? 0;
            List<Operation> operations = [new() {
                Entity = typeof(FinancialYear).Kind(),
                Action = EntityAction.Add,
                Description = $"Bank account {entry.Name}, Owned by {country.CountryCode()}"
            }];
            List<AccountBook> accountBooks = [
                new() {
                    Name = entry.Name,
                    OrganizationId = form.OrganizationId,
                    Kind = typeof(BankAccount).Kind(),
                    Bank = entry,
                    Description = string.Format(Lang.The_commencement_balance_of__0__on__1__for_the_Bank_A_C_No___2___,
                        entry.InitialAmount, entry.CreatedOn, country.Culture()?.IetfLanguageTag),
                    PageNumber = ++pageNumber
                }
            ];

            // When no financial year is marked current, the account gets Id 0 as its year.
            // The operation and the account book are saved with the account (same context).
            entry.FinancialYearId = financialYear?.Id ?? new Id(0);
            // The account's Approbation is the single operation built above, and Get loads it back
            // through this navigation.
            entry.Approbation = operations[0];
            _repository.Db().AddRange(accountBooks);
            return Ok;
        });
    }

    public async Task<IActionResult> Update(Id organizationId, [FromBody] JsonPatchDocument<BankAccountUpdateForm>
        patchDocument, CancellationToken token) {
        return await UpdateAsync(organizationId, patchDocument,
            async (entry, form) => {
                // An empty name on the entry is rejected with a message naming the Name field; any
                // other name returns Ok.
                if (entry.Name.IsEmpty())
                    return Result(string.Format(Lang.Add__0__cannot_be_empty_, nameof(form.Name)));

                return Ok;
            });
    }

    public new Task<BankAccountModel> Get(Id organizationId, CancellationToken token) {
        return GetAsync<BankAccountModel>(organizationId, query => {
            // Including Approbation loads the approval operation together with the account, so the
            // model can carry it.
            return query.Include(v => v.Approbation);
        });
    }

    public new async IAsyncEnumerable<BankAccountModel> Query(
        [FromQuery] SearchFilter searchFilter, [EnumeratorCancellation] CancellationToken token) {
        // Results are sorted by name only, so accounts that share a name come back in no set
        // order.
        // The accounts of the asked organization: its account books name them.
        long? organizationId = searchFilter.OrganizationId;
        var books = _repository.Db().Set<AccountBook>();
        // A null OrganizationId keeps every account. Otherwise an account passes when any book
        // links it to that organization, so several such books still return it only once.
        await foreach (var model in base.Query<BankAccountModel>(searchFilter, e => organizationId == null || books.Any(b => b.BankId == e.Id && b.OrganizationId == organizationId),
                           query => query.OrderBy(v => v.Name)).WithCancellation(token))
            yield return model;
    }

    public async IAsyncEnumerable<KeyValue<string, string>> Banks([FromQuery] SearchFilter searchFilter,
        [FromQueryCase("type")] string type, [EnumeratorCancellation] CancellationToken token) {
        // Reuses Query with the same filter, so the organization narrowing and the name order
        // carry over to this list.
        await foreach (var account in Query(searchFilter, token: token)) {
            var country = (Country)account.CountryId;
            // The label is the account's name, and the value gives the number and country.
            yield return new KeyValue<string, string>(account.Name,
                $"Account number {account.AccountNumber}, in {country.CountryName()}.");
        }
    }
}
