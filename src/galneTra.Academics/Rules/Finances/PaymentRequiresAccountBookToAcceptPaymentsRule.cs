using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules.Finances;

/// <summary>
/// Ensures that direct payments can only be created for account books that accept payments
/// </summary>
[Display(Name = "AccountBookRequiresToAcceptPaymentsRule",
    Description = "Ensures_that_direct_payments_can_only_be_created_for_account_books_that_accept_payments",
    ResourceType = typeof(R))]
public class PaymentRequiresAccountBookToAcceptPaymentsRule : BaseRule<Payment>
{
    private readonly IRepository<Payment> _repository;

    /// <summary>
    /// Instantiates a new payment rule
    /// </summary>
    /// <param name="repository">The repository</param>
    public PaymentRequiresAccountBookToAcceptPaymentsRule(IRepository<Payment> repository)
    {
        _repository = repository;
    }

    /// <summary>
    /// The rule number
    /// </summary>
    public override string Number => nameof(PaymentRequiresAccountBookToAcceptPaymentsRule);

    /// <summary>
    /// Validates that the payment's account book accepts direct payments
    /// </summary>
    /// <param name="entity">The entity</param>
    /// <param name="entryId">The existing entry id, if any</param>
    /// <param name="token">The cancellation token</param>
    /// <returns>Ok if the payment is allowed, otherwise an error</returns>
    public override async Task<IActionResult> ValidateAsync(Payment entity, long? entryId, CancellationToken token)
    {
        // Only new payments are checked, so editing an existing payment never fails this rule even
        // if the book stopped accepting payments.
        if (entryId.HasValue)
            return Error.Ok;
        // An account book id of zero means no book is set, so there is nothing to check and the
        // payment passes.
        if (entity.AccountBookId == 0)
            return Error.Ok;

        // FirstAsync throws when no account book has this id, so a nonzero id must point to an
        // existing book.
        var accountBook = await _repository.Of<AccountBook>()
            .Where(e => e.Id == entity.AccountBookId)
            .Select(e => new { e.AcceptsPayments })
            .FirstAsync(token);

        // A book that does not accept payments rejects the new payment with a localized message.
        if (!accountBook.AcceptsPayments)
            return new Error(Lang.This_account_book_does_not_accept_direct_payments_);

        return Error.Ok;
    }
}
