/*
 * Checks that an invoice created with no entryId points at an account book whose AcceptsInvoices
 * flag is set. Invoices with an entryId, or without an account book, pass unchecked. Otherwise the
 * book's flag is read from the repository, and a false flag yields an error. IsEnabled reports the
 * rule as disabled for every invoice.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Finances
{
    [Display(Name = "AccountBookRequiresToAcceptInvoicesRule", Description = "Ensures_that_account_books_accept_invoices_for_direct_invoice_creation", ResourceType = typeof(R))]
    public class InvoiceRequiresAccountBookToAcceptInvoicesRule : BaseRule<Invoice>
    {
        private readonly IRepository<Invoice> _repository;

        public InvoiceRequiresAccountBookToAcceptInvoicesRule(
            IRepository<Invoice> repository
            )
        {
            _repository = repository;
        }

        public override string Number { get; set; } = nameof(InvoiceRequiresAccountBookToAcceptInvoicesRule);

        public override async Task<IActionResult> ValidateAsync(Invoice entity, long? entryId, CancellationToken token)
        {
            // When an entryId is supplied the check is skipped, so only calls with a null entryId
            // reach the query.
            if (entryId.HasValue) return Error.Ok;
            if (entity.AccountBookId.IsEmpty()) return Error.Ok;

            // FirstAsync throws instead of returning null when no account book has this id, so an
            // AccountBookId with no matching book ends in an exception, not an Error.
            var info = await _repository.Of<AccountBook>(true)
                .Where(e => e.Id == entity.AccountBookId)
                .Select(e => new
                {
                    e.AcceptsInvoices
                })
                .FirstAsync(token);

            if (!info.AcceptsInvoices)
                return new Error(Lang.This_account_book_does_not_accept_direct_invoices_);

            return Error.Ok;
        }

        public override Task<bool> IsEnabled(Invoice entity, CancellationToken token)
        {
            return Task.FromResult(false);
        }
    }
}
