/*
 * Extension helpers for finance queries: one works out how much of an invoice is still open for an
 * account book, and one tells whether a query filter sets any criterion.
 */
using System.Text.Json;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.Academics.Finance;

internal static class Extensions
{
        /// <summary>
        /// Subtracts matching installments from the invoice amount, keeping its country and
        /// currency. An installment matches if it was booked in this book or one of its child
        /// books, or in the staff book for an invoice that belongs to this book. For example, an
        /// amount of 100 with matching installments of 30 and 20 gives 50. Amount must be set.
        /// </summary>
        internal static Money Balance(this Invoice invoice, long? accountBookId, long? staffAccountBookId) => 
        new Money
        {
            Value = invoice.Amount!.Value - invoice.Installments.Where(e => (e.AccountBookId == accountBookId || e.AccountBook.ParentId == accountBookId) 
            || (e.Invoice.AccountBookId == accountBookId && e.AccountBookId == staffAccountBookId)).Sum(e => e.Amount!.Value),
            Country = invoice.Amount.Country,
            Currency = invoice.Amount.Currency
        };

        /// <summary>Whether the filter names anything to filter on (an entity, a search text or a period).</summary>
        internal static bool HasFilter(this galneTra.Academics.ViewModels.QueryFilter queryFilter) =>
            queryFilter.OrganizationId != null || queryFilter.SchoolId != null || queryFilter.AccountBookId != null
            || queryFilter.CampaignId != null || queryFilter.GroupId != null || queryFilter.StudentId != null
            || queryFilter.EntityId != null || !string.IsNullOrEmpty(queryFilter.Search)
            || queryFilter.StartOn != null || queryFilter.EndsOn != null;
}
