/*
 * Finds or creates account books for entities, accounts and staff, walks the book hierarchy
 * downward, and manages payment-plan subscriptions on books. The options-based GetBook does most
 * of the work: it loads an entity that implements IHaveAccountBook and returns its linked book, or
 * it creates a book, writes the new id back onto the entity and optionally grants an owner access.
 * Both GetStaffBook overloads end in that path and then grant the staff's account Write. The
 * account and organization GetBook takes its own route, keeping books in the account's
 * AccountBooks collection and finding them by organization. The subscription methods turn
 * exceptions into IActionResult values through Error, while the first two GetBook overloads log
 * and rethrow.
 */
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Payments.Shared;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Security.Standard;

namespace galneTra.Platform.Finance
{
    /// <summary>
    /// Data access through _repository, access grants through _authz, and the Error and Ok helpers
    /// are not declared here and come from the BaseAPI base.
    /// </summary>
    public class AccountBookService
    (
        Factory factory
    ) : BaseAPI<AccountBook, AccountBookService>(factory), IAccountBookService
    {
        /// <summary>
        /// Returns the entity's linked book or creates, links and saves a new one. Either branch
        /// yields a non-null book. Any failure inside the try, validation included, is logged and
        /// rethrown wrapped in Error.
        /// </summary>
        public async Task<AccountBook?> GetBook
        (
            Action<CreateAccountBookOptions> options,
            CancellationToken token
        )
        {
            var accountBookOptions = new CreateAccountBookOptions();
            // The callback runs before the try, so an exception it throws escapes unwrapped and
            // unlogged.
            options(accountBookOptions);

            try
            {
                // Validation sits inside the try, so a blank kind or a null id also surfaces as
                // the wrapped Error rather than a bare ArgumentException.
                ArgumentException.ThrowIfNullOrWhiteSpace(accountBookOptions.EntityKind);
                ArgumentNullException.ThrowIfNull(accountBookOptions.EntityId);

                await using var repository = _repository.Of<AccountBook>(false);
                var dbEntry = await repository.FirstOrDefaultAsync
                (
                    accountBookOptions.EntityKind,
                    accountBookOptions.EntityId,
                    token
                );

                // A null entry also fails this pattern, so a missing entity is reported as not
                // implementing IHaveAccountBook.
                if (dbEntry is not IHaveAccountBook<long?> haveAccountBook) throw new ArgumentException($"Entity {accountBookOptions.EntityKind} is not {nameof(IHaveAccountBook<long?>)}");
                AccountBook? thisBook;
                // FirstAsync throws when the linked id matches no book, so a dangling link ends in
                // the wrapped error and no replacement book is created.
                if (haveAccountBook.AccountBookId is not null) thisBook = await repository.Of<AccountBook>().FirstAsync(haveAccountBook.AccountBookId, token);
                else
                {
                    ArgumentNullException.ThrowIfNull(haveAccountBook, nameof(haveAccountBook));

                    var definition = dbEntry.Define();
                    // Asked of the loaded entry: the by-id lookup hands the definitions a stub that
                    // carries only the id, so a definition reading the entry's own OrganizationId got 0.
                    var organizationId = await definition.GetOrganization.Invoke(dbEntry, repository.Db(), token);
                    // The organization is required even when IsChildToOrganizationBook is false,
                    // because the new book's OrganizationId comes from it.
                    ArgumentNullException.ThrowIfNull(organizationId, nameof(organizationId));

                    var organization = await repository
                    .Of<Organization>()
                    .Where(e => e.Id == organizationId)
                    .Select(e => new
                    {
                        e.Id,
                        e.AccountBookId,
                        e.ParentId
                    })
                    .FirstOrDefaultAsync(token);
                    ArgumentNullException.ThrowIfNull(organization, nameof(organization));

                    long? parentAccountBookId = null;
                    // Parent rules, traced: a Staff entry under organization 5, whose book is 40,
                    // gets ParentId 40. An Organization entry whose ParentId is 2 takes
                    // organization 2's book instead. For a root organization the parent stays
                    // null.
                    if (accountBookOptions.IsChildToOrganizationBook)
                    {
                        parentAccountBookId = organization.AccountBookId;
                        if (accountBookOptions.EntityKind == nameof(Organization) && organization.ParentId is not null)
                        {
                            parentAccountBookId = await repository.Of<Organization>()
                                .Where(e => e.Id == organization.ParentId)
                                .Select(e => e.AccountBookId)
                                .FirstOrDefaultAsync(token);
                        };
                        // Only a root organization may end up without a parent book. Any other
                        // kind, and any organization that has a parent, must find one, or the call
                        // fails before anything is written.
                        if
                        (
                            accountBookOptions.EntityKind != nameof(Organization)
                            || organization.ParentId is not null
                        )
                        ArgumentNullException.ThrowIfNull(parentAccountBookId, nameof(parentAccountBookId));
                    }

                    // Describe supplies the (name, note) pair. A null name aborts the call here,
                    // still before the book is added.
                    var description = await definition.Describe.Invoke(dbEntry, repository.Db(), token);
                    var (name, note) = description;
                    ArgumentNullException.ThrowIfNull(name, nameof(name));

                    var newBook = new AccountBook
                    {
                     Name = name,
                     Description = note,
                     OrganizationId = organization.Id,
                     ParentId = parentAccountBookId,
                     Kind = accountBookOptions.EntityKind,
                     AcceptsPayments = accountBookOptions.AcceptsPayments,
                     AcceptsInvoices = accountBookOptions.AcceptsInvoices,
                     AcceptsSubscriptions = accountBookOptions.AcceptsSubscriptions,
                     AllowsTransfersIn = accountBookOptions.AllowsTransfersIn,
                     AllowsTransfersOut = accountBookOptions.AllowsTransfersOut,
                     DisabledOn = accountBookOptions.DisabledOn
                    };
                    // The add must come first because the link written below needs newBook.Id.
                    await repository.Of<AccountBook>().AddAsync(newBook, token).Throw();

                    {
                        //Update haveAccountBook.AccountBookId with a narrow DB update so we don't depend on detached-entity tracking.
                        var db = repository.Db();
                        // Only this property is flagged, so the save touches just the entity's
                        // link column. Later calls for the same entity then take the existing-book
                        // branch above.
                        db.Entry(haveAccountBook).Property("AccountBookId").CurrentValue = newBook.Id;
                        db.Entry(haveAccountBook).Property("AccountBookId").IsModified = true;
                        await db.SaveChangesAsync(token);
                    }

                    // Ownership is granted only when a book is created here, and defaults to
                    // Write. By this point the book and the entity's link have already been saved.
                    if (accountBookOptions.OwnerAccountId is not null) await _authz.Grant
                    (
                        newBook,
                        accountBookOptions.OwnerAccountId,
                        accountBookOptions.OwnerAllowedAction ?? EntityAction.Write,
                        token
                    ).Throw();

                    thisBook = newBook;
                }

                return thisBook;
            }
            catch (Exception error)
            {
                // Logs the error first, then rethrows with the kind and id in the message and the
                // original as the inner exception.
                Error(error);
                throw new Error($"Failed to get {nameof(AccountBook)} for entity {accountBookOptions.EntityKind} with ID {accountBookOptions.EntityId}.", error);
            }
        }

        /// <summary>
        /// Staff books never sit under the organization book, so a new one gets a null ParentId.
        /// AcceptsSubscriptions, DisabledOn and the owner settings keep the defaults of
        /// CreateAccountBookOptions.
        /// </summary>
        public async Task<AccountBook?> GetStaffBook
        (
            long? staffId,
            CancellationToken token
        )
        {
            var staffBook = await
            (
                GetBook
                (
                    accountBookOptions =>
                    {
                        accountBookOptions.EntityKind = nameof(Staff);
                        accountBookOptions.EntityId = staffId;
                        accountBookOptions.IsChildToOrganizationBook = false;
                        accountBookOptions.AcceptsInvoices = false;
                        accountBookOptions.AcceptsPayments = true;
                        accountBookOptions.AllowsTransfersIn = true;
                        accountBookOptions.AllowsTransfersOut = true;
                    },
                    token
                )
            );
            ArgumentNullException.ThrowIfNull(staffBook, nameof(staffBook));

            // The staff row must exist, since FirstAsync throws otherwise. Its AccountId receives
            // Write on every call, not only when the book is first created, so repeated calls
            // repeat the grant.
            var staff = await
            (
                _repository
                .Of<Staff>()
                .Where(e => e.Id == staffId)
                .Select(e => new
                {
                    e.Id,
                    e.AccountId,
                    e.OrganizationId
                })
                .FirstAsync(token)
            );

            await _authz.Grant
            (
                staffBook,
                staff.AccountId,
                EntityAction.Write,
                token
            ).Throw();

            return staffBook;
        }

        /// <summary>
        /// Resolves the staff row for an account within one organization, then hands off to the id
        /// overload.
        /// </summary>
        public async Task<AccountBook?> GetStaffBook
        (
            long? accountId,
            long? organizationId,
            CancellationToken token
        )
        {
            // A null in either id short-circuits to null. No lookup runs.
            if (accountId is null || organizationId is null) return null;

            var staffId = await
            (
                _repository
                .Of<Staff>()
                .Where(e => e.AccountId == accountId && e.OrganizationId == organizationId)
                .Select(e => e.Id)
                .FirstOrDefaultAsync(token)
            );

            // A missing staff row is not turned into null here. The default id goes on to the
            // other overload, whose GetBook lookup then fails and throws.
            return await GetStaffBook(staffId, token);
        }

        /// <summary>
        /// Account books live in the account's AccountBooks collection, found by organization. One
        /// is created the first time an account is looked up in an organization that has no book
        /// for it.
        /// </summary>
        public async Task<AccountBook?> GetBook
        (
            long? accountId,
            long? organizationId,
            CancellationToken token
        )
        {
            try
            {
                ArgumentNullException.ThrowIfNull(accountId, nameof(accountId));
                ArgumentNullException.ThrowIfNull(organizationId, nameof(organizationId));

                // Tracking matters here because the Account loaded through this repository is
                // changed and saved by UpdateAsync below. The other queries go through _repository
                // directly.
                await using var repository = _repository.Of<AccountBook>(false).WithTracking();
                var dbEntry = await repository.Of<Account>().FirstAsync(accountId, token);

                // Despite its name, this holds a single id: that of the first of the account's
                // books whose organization matches, or 0 when there is none.
                var accountBooks = await
                (
                    _repository
                    .Of<Account>().Where(e => e.Id == accountId)
                    .Select
                    (
                        e => e
                        .AccountBooks
                        .Where(v => v.Organization.Id == organizationId)
                    )
                    .SelectMany(e => e.Select(v => v.Id))
                    .FirstOrDefaultAsync(token)
                );

                AccountBook? thisBook = null;
                // A value of 0 means no matching book. Any other id loads the full entity and
                // skips creation.
                if (accountBooks != 0) thisBook = await _repository.Of<AccountBook>().FirstAsync(accountBooks, token);
                else
                {
                    var definition = dbEntry.Define();

                    var organization = await
                    (
                        _repository
                        .Of<Organization>()
                        .Where(e => e.Id == organizationId)
                        .Select(e => new
                        {
                            e.Id,
                            e.AccountBookId,
                            e.ParentId
                        })
                        .FirstOrDefaultAsync(token)
                    );
                    ArgumentNullException.ThrowIfNull(organization, nameof(organization));

                    // The name and note come from the Account's definition, so each organization's
                    // book for one account is described from that account.
                    var description = await definition.Describe.Invoke(dbEntry, repository.Db(), token);
                    var (name, note) = description;
                    ArgumentNullException.ThrowIfNull(name, nameof(name));

                    // Unlike the options path, ParentId is taken from the organization's book
                    // without a null check, and the flags are fixed: invoices and subscriptions
                    // on, payments and transfers off.
                    var newBook = new AccountBook
                    {
                        Name = name,
                        Description = note,
                        OrganizationId = organization.Id,
                        ParentId = organization.AccountBookId,
                        Kind = nameof(Account),
                        AcceptsPayments = false,
                        AcceptsInvoices = true,
                        AcceptsSubscriptions = true,
                        AllowsTransfersIn = false,
                        AllowsTransfersOut = false,
                        DisabledOn = null
                    };
                    thisBook = newBook;

                    // The book is saved by adding it to the tracked account's collection and
                    // updating the account, so the relationship is stored together with the book.
                    dbEntry.AccountBooks.Add(newBook);
                    await repository.Of<Account>().UpdateAsync(dbEntry, token).Throw();
                }

                return thisBook;
            }
            catch (Exception error)
            {
                Error(error);
                throw new Error($"Failed to get {nameof(AccountBook)} for account with ID {accountId} in organization {organizationId}.", error);
            }
        }

        /// <summary>
        /// A read-only lookup that never creates a book. It returns null when the entity has no
        /// link, when the link points at a missing book, or when anything throws. Errors are logged
        /// and swallowed, so a null result alone does not tell these cases apart.
        /// </summary>
        public async Task<long?> GetBook
        (
            EntityKind entity,
            long? entityId,
            CancellationToken token
        )
        {
            try
            {
                ArgumentNullException.ThrowIfNull(entity, nameof(entity));
                ArgumentNullException.ThrowIfNull(entityId, nameof(entityId));

                var dbEntry = await _repository.FirstOrDefaultAsync
                (
                    entity,
                    entityId,
                    token
                );
                ArgumentNullException.ThrowIfNull(dbEntry, nameof(dbEntry));

                var haveAccountBook = dbEntry as IHaveAccountBook<long?>;
                if (haveAccountBook is null) throw new ArgumentException($"Entity {entity} is not {nameof(IHaveAccountBook<long?>)}");

                long? bookId = null;
                if (haveAccountBook.AccountBookId is not null)
                {
                    // Re-querying confirms that the linked book still exists instead of trusting
                    // the stored id.
                    bookId = await
                    (
                        _repository
                        .Of<AccountBook>()
                        .Where(e => e.Id == haveAccountBook.AccountBookId)
                        .Select(e => (long?)e.Id)
                        .FirstOrDefaultAsync(token)
                    );
                }

                return bookId;
            }
            catch (Exception error)
            { Error(error); }

            return null;
        }

        /// <summary>
        /// True when accountBookId is the organization's own book or any descendant of it at any
        /// depth. An organization without a book, or a null id, gives false.
        /// </summary>
        public async Task<bool> IsChild
        (
            long? organizationId,
            long? accountBookId,
            CancellationToken token
        )
        {
            if (organizationId is null || accountBookId is null) return false;

            var bookId = await
            (
                _repository
                .Of<Organization>()
                .Where(e => e.Id == organizationId)
                .Select(e => e.AccountBookId)
                .FirstOrDefaultAsync(token)
            );

            var isOrgBook = await IsChild(bookId, accountBookId);
            // A depth-first search that runs one query per visited book. Example: org book 10 has
            // children 11 and 12, and 12 has child 13. Searching for 13, book 10's direct list
            // lacks it, 11 returns false, and 12's list contains it, so the result is true.
            async Task<bool> IsChild(long? bookId, long? childBookId)
            {
                if (bookId is null || childBookId is null) return false;
                // This equality check makes a book count as its own child.
                if (bookId == childBookId) return true;

                var book = await
                (
                    _repository
                    .Of<AccountBook>()
                    .Where(e => e.Id == bookId)
                    .Select(e => new
                    {
                        e.Id,
                        Children = e.Children.Select(e => e.Id).ToList()
                    })
                    .FirstOrDefaultAsync(token)
                );

                if (book is null) return false;
                // Checking the whole direct list before recursing answers immediate children
                // without further queries.
                if (book.Children.Contains(childBookId.Value)) return true;

                foreach (var childId in book.Children)
                {
                    var found = await IsChild(childId, childBookId);
                    if (found) return true;
                }

                return false;
            }

            return isOrgBook;
        }

        /// <summary>
        /// Streams every descendant of a book in depth-first pre-order, leaving out the book
        /// itself. For book 10 with children 11 and 12, and 14 under 11, it yields 11, 14, 12.
        /// </summary>
        public async IAsyncEnumerable<long?> Children
        (
            long? accountBookId,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token
        )
        {
            // A null id or an unknown book yields nothing rather than throwing.
            if (accountBookId is null) yield break;

            var book = await
            (
                _repository
                .Of<AccountBook>()
                .Where(e => e.Id == accountBookId)
                .Select(e => new
                {
                    e.Id,
                    Children = e.Children.Select(e => e.Id).ToList()
                })
                .FirstOrDefaultAsync(token)
            );
            if (book is null) yield break;

            foreach (var childId in book.Children)
            {
                yield return childId;
                // Each subtree is fully streamed before the next sibling, so the output follows
                // the tree's order. Thanks to the EnumeratorCancellation attribute, a token given
                // through WithCancellation also reaches these nested calls.
                await foreach (var c in Children(childId, token)) yield return c;
            }
        }

        /// <summary>
        /// Idempotent per book and plan. An existing pair is returned as a Created result with its
        /// id and no location, and its dates are left unchanged.
        /// </summary>
        public async Task<IActionResult> Subscribe
        (
            long? accountBookId,
            long? paymentPlanId,
            DateTimeOffset? startOn,
            DateTimeOffset? endsOn,
            CancellationToken token
        )
        {
            try
            {
                var accountBook = await
                (
                    _repository
                    .Of<AccountBook>()
                    .Where(e => e.Id == accountBookId)
                    .FirstOrDefaultAsync(token)
                );
                ArgumentNullException.ThrowIfNull(accountBook, nameof(accountBook));

                // A book that does not accept subscriptions gets an error result here rather than
                // a thrown exception.
                if (!accountBook.AcceptsSubscriptions) return Error(new InvalidOperationException($"Account book {accountBook.Name} does not accept subscriptions."));

                var paymentPlan = await
                (
                    _repository
                    .Of<PaymentPlan>()
                    .Where(e => e.Id == paymentPlanId)
                    .Select(e => new
                    {
                        e.Id,
                        e.Name,
                        e.Description
                    })
                    .FirstOrDefaultAsync(token)
                );
                ArgumentNullException.ThrowIfNull(paymentPlan, nameof(paymentPlan));

                var subscription = await
                (
                    _repository
                    .Of<PaymentPlanSubscription>()
                    .FirstOrDefaultAsync
                    (
                        e => e.AccountBookId == accountBook.Id && e.PaymentPlanId == paymentPlan.Id,
                        token
                    )
                );

                // The existing-pair check runs before the date checks, so a repeated call succeeds
                // even without startOn and endsOn.
                if (subscription is not null) return new CreatedResult((string?)null, subscription.Id);

                // Both dates are required only when a new subscription is created.
                ArgumentNullException.ThrowIfNull(startOn, nameof(startOn));
                ArgumentNullException.ThrowIfNull(endsOn, nameof(endsOn));

                subscription = new PaymentPlanSubscription
                {
                    AccountBookId = accountBook.Id,
                    PaymentPlanId = paymentPlan.Id,
                    StartOn = startOn,
                    EndsOn = endsOn
                };

                return await _repository.Of<PaymentPlanSubscription>().AddAsync(subscription, token);
            }
            catch (Exception error) { return Error(error); }
        }

        /// <summary>
        /// Keeps the subscription row and only sets EndsOn. Passing null makes it open-ended, and
        /// EstimateLevelTransition then treats it as running from its StartOn.
        /// </summary>
        public async Task<IActionResult> End
        (
            long? accountBookId,
            long? paymentPlanId,
            DateTimeOffset? endsOn,
            CancellationToken token
        )
        {
            try
            {
                var subscription = await
                (
                    _repository
                    .Of<PaymentPlanSubscription>()
                    .FirstOrDefaultAsync
                    (
                        e => e.AccountBookId == accountBookId && e.PaymentPlanId == paymentPlanId,
                        token
                    )
                );
                // Unlike Cancel, a missing pair is an error here.
                ArgumentNullException.ThrowIfNull(subscription, nameof(subscription));

                return await _repository.Of<PaymentPlanSubscription>().Update(subscription).Set(e => e.EndsOn, endsOn).SaveAsync(token);
            }
            catch (Exception error) { return Error(error); }
        }

        /// <summary>
        /// Removes the row outright, so unlike End no record of the subscription remains. A missing
        /// pair already counts as success and returns Ok.
        /// </summary>
        public async Task<IActionResult> Cancel
        (
            long? accountBookId,
            long? paymentPlanId,
            CancellationToken token
        )
        {
            try
            {
                var subscription = await
                (
                    _repository
                    .Of<PaymentPlanSubscription>()
                    .FirstOrDefaultAsync
                    (
                        e => e.AccountBookId == accountBookId && e.PaymentPlanId == paymentPlanId,
                        token
                    )
                );
                if (subscription is null) return Ok;

                return await _repository.Of<PaymentPlanSubscription>().DeleteAsync(subscription.Id, token);
            }
            catch (Exception error) { return Error(error); }
        }
    
        /// <summary>
        /// A subscription still running on the date keeps the student at the current level.
        /// </summary>
        public async Task<int> EstimateLevelTransition
        (
            long? accountBookId,
            int nextLevel,
            DateTimeOffset? asOfDate,
            CancellationToken token
        )
        {
            // Matches any subscription on the book with StartOn on or before the date and EndsOn
            // null or later. One ending exactly on the date no longer counts, and a null StartOn
            // never matches. Example: with nextLevel 3 and a subscription from March to June, a
            // date in April gives 2 and a date in July gives 3. Without a date, the current UTC
            // time is used.
            var date = asOfDate ?? DateTimeOffset.UtcNow;
            var running = await
            (
                _repository
                .Of<PaymentPlanSubscription>()
                .AnyAsync(e => e.AccountBookId == accountBookId && e.StartOn <= date && (e.EndsOn == null || e.EndsOn > date), token)
            );
            return running ? nextLevel - 1 : nextLevel;
        }
}
}
