/*
 * Builds an account book's balance summary and a per-quarter invoice count, both by narrowing
 * `_finances` invoice and payment queries with a `QueryFilter` keyed on the book id. `Balance`
 * resolves the book id through `_accountBooks`, reads the book name and its organization's
 * currency and country, then adds up invoice and payment amounts. `InvoicesQuarterlyComparison`
 * streams one count per quarter.
 */
namespace galneTra.Academics.Finance;

using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Finances.Settlements;
using galneTra.Academics.Models.Finances.Shared;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Services.Application.File;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

public sealed partial class FinanceController : ApiController<Payment, PaymentModel, PaymentCreateForm, PaymentUpdateForm,
    FinanceController>
{
    public async Task<BalanceModel> Balance(string entity, Id entityId, CancellationToken token)
    {
        // Captured once so the due-date cutoff and the one-year window share the same instant.
        var utcNow = DateTimeOffset.UtcNow;
        var accountBookId = await _accountBooks.GetBook(entity, entityId, token);

        var book = await _repository
            .Of<AccountBook>(true)
            .Include(e => e.Organization)
            .Where(e => e.Id == accountBookId)
            .Select(e => new
            {
                e.Name,
                Organization = new
                {
                    e.Organization.Setting.Culture.Country,
                    e.Organization.Setting.Culture.Currency
                }
            })
            .FirstAsync(token);

        var filter = new QueryFilter { AccountBookId = accountBookId };
        
        // The cast to `decimal?` lets `SumAsync` yield null when no rows match, which `?? 0` turns
        // into zero.
        var totalDue = await _finances
            .Invoices(filter)
            .Where(e => e.DueOn <= utcNow)
            .SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;
        
        // `with` copies the filter, so the original stays unchanged for the payments query.
        var upcomingDue = await _finances
            .Invoices(filter with { EndsOn = utcNow.AddYears(1) })
            .SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;
        
        // Only payments tied to an invoice count toward what has been paid.
        var paid = await _finances
           .Payments(filter)
           .Where(e => e.InvoiceId != null)
           .SumAsync(e => (decimal?)e.Amount.Value, token) ?? 0;

        // Amounts owed are negated. Example: totalDue 300, upcomingDue 500, paid 200 gives Total
        // -300, Paid 200, Final -300.
        var balance = new BalanceModel
        {
            Name = book.Name,
            Total = new() { Value = -totalDue, Currency = book.Organization.Currency, Country = book.Organization.Country },
            Paid = new() { Value = paid, Currency = book.Organization.Currency, Country = book.Organization.Country },
            Final = new() { Value = (-upcomingDue) + paid, Currency = book.Organization.Currency, Country = book.Organization.Country },
        };

        return balance;
    }

    private async IAsyncEnumerable<KeyValue<string, int>> InvoicesQuarterlyComparison(QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // `StartsOn` must be set, since `!.Value` throws on null.
        foreach (var (period, (start, end)) in new Quarters(queryFilter.StartsOn!.Value))
        {
            // Each quarter's count is awaited one after another, before its pair is yielded.
            var invoicesCount = await _finances
                .Invoices(queryFilter with { StartsOn = start, EndsOn = end })
                .CountAsync(token);

            yield return new()
            {
                Key = period,
                Value = invoicesCount
            };
        }
    }
}
