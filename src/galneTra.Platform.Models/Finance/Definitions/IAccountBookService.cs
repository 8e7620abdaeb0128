using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Models.Finance.Definitions;

using Microsoft.AspNetCore.Mvc;

/// <summary>
/// Resolves account books by owner, organization or entity, and manages plan subscriptions on a
/// book. The Owner and organization overloads are default interface members that forward to the
/// abstract overloads.
/// </summary>
public interface IAccountBookService
{
    /// <summary>
    /// Creates account book.
    /// </summary>
    /// <param name="options"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AccountBook> GetBook(Action<CreateAccountBookOptions> options, CancellationToken token);

    /// <summary>
    /// Account book of organization
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AccountBook?> GetBook(Owner owner, CancellationToken token)
    {
        // Only the ids are passed on, so the owner's other members play no part in the lookup.
        return GetBook(owner.AccountId, owner.OrganizationId, token);
    }

    /// <summary>
    ///  gets as full account book <see cref="EntityKind.Organization"/>
    /// <param name="organizationId"></param>
    /// <param name="token"></param>
    /// </summary>
    /// <returns></returns>
    Task<AccountBook?> GetBook(long? accountId, long? organizationId, CancellationToken token);

    /// <summary>
    /// Returns the book account id attached to the current <paramref name="entity"/>
    /// </summary>
    /// <param name="entityId"></param>
    /// <param name="entity"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    Task<long?> GetBook(EntityKind entity, long? entityId, CancellationToken token);

    /// <summary>
    ///  gets as full account book <see cref="EntityKind.Organization"/>
    /// <param name="organizationId"></param>
    /// <param name="token"></param>
    /// </summary>
    /// <returns></returns>
    Task<AccountBook?> GetOrganizationBook(long? organizationId, CancellationToken token)
    {
        // The default flags are set here so every implementation gets the same organization book
        // rules.
        return GetBook(e =>
        {
            e.EntityKind = EntityKind.Organization;
            e.EntityId = organizationId;

            // The organization book is flagged as a child of the organization book as well, which
            // keeps it inside the same tree that Children walks.
            e.IsChildToOrganizationBook = true;

            // The book must take both invoices and payments, because invoices are settled against
            // the same book that receives the money.
            e.AcceptsInvoices = true;
            e.AcceptsPayments = true;

            // Money can move in but never out, so the organization book can't be drawn below what
            // it holds.
            e.AllowsTransfersIn = true;
            //this should never be allow to prevent debt
            e.AllowsTransfersOut = false;
        }, token);
    }

    /// <summary>
    /// Returns the staff book only if the staff to load is the current user else returns nothing.
    /// </summary>
    /// <param name="staffId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AccountBook?> GetStaffBook(long? staffId, CancellationToken token);

    /// <summary>
    /// Gets the account book of the staff.
    /// </summary>
    /// <param name="organizationId"></param>
    /// <param name="accountId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AccountBook?> GetStaffBook(long? accountId, long? organizationId, CancellationToken token);

    /// <summary>
    /// Whether or not acount <paramref name="accountBookId"/> is attached to the <paramref name="organizationId"/>
    /// </summary>
    /// <param name="organizationId"></param>
    /// <param name="accountBookId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<bool> IsChild(long? organizationId, long? accountBookId, CancellationToken token);

    /// <summary>
    /// in the system every account book must belong to an organization,
    /// <br/>
    /// pseudo accounts are accounts under <see cref="Owner"/> that is the library account
    /// which was created under <see cref="Organization.LibraryOwner"/>
    /// </summary>
    /// <param name="accountBookId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    IAsyncEnumerable<long?> Children(long? accountBookId, CancellationToken token);

    /// <summary>
    /// Subscribes a plan.
    /// </summary>
    /// <param name="accountBookId"></param>
    /// <param name="paymentPlanId"></param> 
    /// <param name="startOn"></param> 
    /// <param name="endsOn"> the account subscribes an indefinite plan</param> 
    /// <param name="token"></param>
    /// <returns> may throw pay invoice exception if price is not covered for immediate activation</returns>
    Task<IActionResult> Subscribe(long? accountBookId, long? paymentPlanId, DateTimeOffset? startOn, DateTimeOffset? endsOn, CancellationToken token);

    /// <summary>
    /// Ends the subscribed plan
    /// </summary>
    /// <param name="accountBookId"></param>
    /// <param name="paymentPlanId"></param>
    /// <param name="endsOn"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<IActionResult> End(long? accountBookId, long? paymentPlanId, DateTimeOffset? endsOn, CancellationToken token);

    /// <summary>
    /// Cancel plan will dequeue the pay invoice from the queue using teh state <see cref="InvoiceProcessingState.Canceled"/> <br/>
    /// This only cancels those which are on any of these state <see cref="InvoiceProcessingState.Prospective"/> or <see cref="InvoiceProcessingState.Pending"/> <br/>
    /// Those items that are already processed may be voided and revert account to normal.
    /// </summary>
    /// <param name="accountBookId"></param>
    /// <param name="paymentPlanId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<IActionResult> Cancel(long? accountBookId, long? paymentPlanId, CancellationToken token);

    /// <summary>
    /// The level a stage-based student reaches next: <paramref name="nextLevel"/>, or the level before it
    /// while the book still holds a plan subscription running on <paramref name="asOfDate"/> (now when null).
    /// </summary>
    Task<int> EstimateLevelTransition(long? accountBookId, int nextLevel, DateTimeOffset? asOfDate, CancellationToken token);
}

/// <summary>
/// Settings passed through the GetBook(Action) overload. Each flag defaults to false unless it is
/// set, except IsChildToOrganizationBook, which defaults to true.
/// </summary>
public record CreateAccountBookOptions
{
    public EntityKind EntityKind { get; set; }

    public long? EntityId { get; set; }

    public long? OwnerAccountId { get; set; }

    /// <summary>
    /// Left null when no action limit is given for the owner account.
    /// </summary>
    public EntityAction? OwnerAllowedAction { get; set; }

    /// <summary>
    /// Defaults to true, so a caller that doesn't set it gets a book attached under its
    /// organization.
    /// </summary>
    public bool IsChildToOrganizationBook { get; set; } = true;

    public bool AcceptsPayments { get; set; }

    public bool AcceptsInvoices { get; set; }

    public bool AcceptsSubscriptions { get; set; }

    public bool AllowsTransfersIn { get; set; }

    public bool AllowsTransfersOut { get; set; }

    /// <summary>
    /// A null value leaves the book enabled.
    /// </summary>
    public DateTimeOffset? DisabledOn { get; set; }
}
