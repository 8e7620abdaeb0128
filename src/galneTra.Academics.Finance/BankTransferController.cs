/*
 * Lists, creates, approves and cancels a school's bank transfers through a generic API controller
 * base, which supplies the repository, the current account, authorization checks, mapping and the
 * AddAsync/UpdateAsync pipelines. Query limits transfers to those touching the caller's own staff
 * accounts, or widens them to the whole school when the caller may read transfers, and attaches
 * creator accounts to each transfer and payment. Add hands the form to the base add pipeline, then
 * either moves the payments at once or opens an approval operation that notifies both account
 * holders. Approve and Cancel act only on operations still in progress, and each rewrites the
 * transfer description into the operation's name.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finances.BankTransfers;
using galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.ViewModels.Security.Accounts;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;

namespace galneTra.Academics.Finance;

public partial class BankTransferController : ApiController<BankTransfer, BankTransferModel, CreateBankTransferForm, UpdateBankTransferForm, BankTransferController>
{
    public BankTransferController(Factory factory) : base(factory) { }

    /// <summary>
    /// Streams transfers one at a time as they are read, so the caller can start consuming before
    /// the whole page has been loaded and enriched.
    /// </summary>
    public async IAsyncEnumerable<BankTransferModel> Query(Id schoolId, [FromQuery] QueryFilter<BankTransfer> queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        queryFilter.NormalizePaging();

        var accountId = _account.Id;

        var school = await _repository.Of<School>().FirstAsync(schoolId, token);

        // The caller must be a staff member of this school, because the staff id is what matches
        // their own source or target accounts in the filter.
        var staff = await _repository.Of<Staff>().FirstAsync(e => e.AccountId == accountId && e.SchoolId == school.Id, token);

        var canReadBankAccounts = await _authz.CanRead<BankTransfer>(school.Id, token);

        queryFilter = queryFilter with
        {
            FilterExpression = e => e.Source!.StaffId == staff.Id
                                    || e.Target!.StaffId == staff.Id
                                    || (canReadBankAccounts && e.Source!.Staff!.SchoolId == school.Id)
                                    || (canReadBankAccounts && e.Target!.Staff!.SchoolId == school.Id),

            OrderExpression = e => e.Include(v => v.Source)
                                    .Include(v => v.Target)
                                    .Include(v => v.Items)
                                    .Include(v => v.Operation)
                                    .OrderByDescending(v => v.CreatedOn)
        };

        await foreach (var entry in Query(queryFilter))
        {
            var result = Map<BankTransferModel>(entry);

            // Each creator lookup is its own awaited query, one per transfer plus one per payment.
            result.CreatedBy = Map<AccountModel>(await _repository.Of<Account>().FirstAsync(entry.CreatedBy, token));

            foreach (var payment in result.Items)
            {
                // Links each mapped payment back to its entity by Id to reach OwnerId, which the
                // model does not carry.
                var paymentEntry = entry.Items.First(e => e.Id == payment.Id);

                // The payment's owner is preferred over the account that recorded it, and
                // CreatedBy is used only when OwnerId is null.
                payment.CreatedBy = Map<AccountModel>(await _repository.Of<Account>().FirstAsync(paymentEntry.OwnerId ?? paymentEntry.CreatedBy, token));
            }

            yield return result;
        }
    }

    public Task<IActionResult> Add(CreateBankTransferForm form, CancellationToken token)
    {
        return AddAsync(form, entry => AddTransferAsync(form, entry, token), /* main operation for add */

        async entry =>
        {
            // If the added entry already carries an operation id, no approval is raised: its
            // payments are pointed straight at the target account, and that save result is
            // returned.
            if (entry.OperationId.HasValue)
            {
                return await _repository.Of<Payment>().Update(entry.Items)
                                                      .Set(e => e.BankAccountId, entry.TargetId)
                                                      .SaveAsync(token);
            }

            var sourceAccountId = entry.Source?.Staff?.AccountId ??
                                  await _repository.Of<BankAccount>().Where(e => e.Id == entry.SourceId).Select(e => e.Staff!.AccountId).FirstAsync(token);

            var targetAccountId = entry.Target?.Staff?.AccountId ??
                                  await _repository.Of<BankAccount>().Where(e => e.Id == entry.TargetId).Select(e => e.Staff!.AccountId).FirstAsync(token);

            // The new operation starts in Progress, the only state that Approve and Cancel accept.
            // Its name is taken from the transfer description until one of them overwrites it.
            var operation = new Operation
            {
                Name = entry.Description!,
                Action = EntityAction.Approve,
                State = ActionState.Progress,
                Entity = EntityKind.BankTransfer,
                EntityId = entry.Id,
                Notifications = new List<Notification>
                {
                    new() { AccountId = sourceAccountId },
                    new() { AccountId = targetAccountId }
                }
            };

            // The operation is added before the transfer is updated, because the transfer stores
            // operation.Id as its link to it.
            await _repository.Of<Operation>().AddAsync(operation, token).Throw();

            var result = await _repository.Of<BankTransfer>().Update(entry)
                                                             .Set(e => e.OperationId, operation.Id)
                                                             .SaveAsync(token);

            return result;

        }); /* post operation that executes after successfully adding transfer */
    }

    [HttpPut]
    public Task<IActionResult> Approve(Id id, CancellationToken token)
    {
        return UpdateAsync(id, async entry =>
        {
            var accountId = _account.Id;

            // A transfer that is completed, cancelled or expired is refused. The message is built
            // from the lowercased state name.
            if (entry.Operation!.State != ActionState.Progress)
            {
                return Error(string.Format(Lang.The__0__is_already__1_, Lang.Transfer.ToLower(), entry.Operation.State.ToString().ToLower()));
            }

            var utcNow = DateTimeOffset.UtcNow;

            // An approval attempted before StartOn is rejected, and the message tells the user the
            // humanized start time to retry after.
            if (entry.Operation.StartOn > utcNow)
            {
                return Error(string.Format(Lang.The__0__is_not_yet_due_for_approval__1_Please_try_again_after__2_, Lang.Transfer.ToLower(), Environment.NewLine, entry.Operation.StartOn.Humanize()));
            }

            if (entry.Operation.EndsOn < utcNow)
            {
                // The expired state is saved before the error is returned, so later attempts stop
                // at the state check above.
                await _repository.Of<Operation>().Update(entry.Operation).Set(e => e.State, ActionState.Expired).SaveAsync(token);

                return Error(string.Format(Lang.The__0__has_expired_since__1__and_can_no_longer_be_approved_, Lang.Transfer.ToLower(), entry.Operation.EndsOn.Humanize()));
            }

            var sourceAccount = await _repository.Of<BankAccount>().Include(e => e.Staff).FirstAsync(entry.SourceId, token);

            var targetAccount = await _repository.Of<BankAccount>().Include(e => e.Staff).FirstAsync(entry.TargetId, token);

            // Finds the target account's holder, who must belong to the same school as the source
            // account's holder.
            var staff = await _repository.Of<Staff>().FirstAsync(e => e.Id == targetAccount.StaffId && e.SchoolId == sourceAccount.Staff!.SchoolId, token);

            // Only the target holder, or someone with write rights in that school, may approve.
            if (staff.AccountId != accountId && !await CanWrite(staff.SchoolId))
            {
                return Error(string.Format(Lang.You_are_not_authorized_to_approve_this__0__, Lang.Transfer.ToLower()));
            }

            // The payments are reloaded from the repository instead of using entry.Items, and they
            // are moved before the operation is marked completed.
            var payments = _repository.Where<BankTransfer>(e => e.Id == entry.Id).SelectMany(e => e.Items).ToList();

            await _repository.Of<Payment>().Update(payments).Set(e => e.BankAccountId, entry.TargetId).SaveAsync(token).Throw();

            var account = await _repository.Of<Account>().FirstAsync(accountId, token);

            // For example, three payments give "three" through Humanizer's ToWords, followed by
            // the formatted sum of their amounts.
            entry.Description = $"{account.FullName} {Lang.Has.ToLower()} {Lang.Approved.ToLower()} {Lang.Transfer.ToLower()} {Lang.Of.ToLower()} {payments.Count.ToWords()} {Lang.Payments.ToLower()} {Lang.From.ToLower()} \"{sourceAccount.Name}\" {Lang.To.ToLower()} \"{targetAccount.Name}\" {Lang.Totaling.ToLower()} {payments.Sum(e => e.Amount).FormattedValue()}";

            var result = await _repository.Of<Operation>().Update(entry.Operation)
                                                           .Set(e => e.State, ActionState.Completed)
                                                           .Set(e => e.Name, entry.Description)
                                                           .SaveAsync(token)
                                                           .Throw();

            return result;

        }, null);
    }

    [HttpPut]
    public Task<IActionResult> Cancel(Id id, CancellationToken token)
    {
        // Unlike Approve, cancelling applies no StartOn or EndsOn checks and leaves the payments
        // on their current account.
        return UpdateAsync(id, async entry =>
        {
            var accountId = _account.Id;

            if (entry.Operation!.State != ActionState.Progress)
            {
                return Error(string.Format(Lang.The__0__is_already__1_, Lang.Transfer.ToLower(), entry.Operation.State.ToString().ToLower()));
            }
            var sourceAccount = await _repository.Of<BankAccount>().Include(e => e.Staff).FirstAsync(entry.SourceId, token);

            var targetAccount = await _repository.Of<BankAccount>().Include(e => e.Staff).FirstAsync(entry.TargetId, token);

            // Authorization here rests on the source account's holder, whereas Approve checks the
            // target account's holder.
            var staff = await _repository.Of<Staff>().FirstAsync(e => e.Id == sourceAccount.StaffId, token);

            if (staff.AccountId != accountId && !await CanWrite(staff.SchoolId))
            {
                return Error(string.Format(Lang.You_are_not_authorized_to_approve_this__0__, Lang.Transfer.ToLower()));
            }

            var account = await _repository.Of<Account>().FirstAsync(accountId, token);

            // Counts and sums entry.Items as loaded with the entry, rather than reloading the
            // payments as Approve does.
            entry.Description = $"{account.FullName} {Lang.Has.ToLower()} {Lang.Cancelled.ToLower()} {Lang.Transfer.ToLower()} {Lang.Of.ToLower()} {entry.Items.Count.ToWords()} {Lang.Payments.ToLower()} {Lang.From.ToLower()} \"{sourceAccount.Name}\" {Lang.To.ToLower()} \"{targetAccount.Name}\" {Lang.Totaling.ToLower()} {entry.Items.Sum(e => e.Amount).FormattedValue()}";

            // Marks the operation Cancelled and stores the description as its name, so later
            // Approve or Cancel calls fail the in-progress check.
            var result = await _repository.Of<Operation>().Update(entry.Operation)
                                                           .Set(e => e.State, ActionState.Cancelled)
                                                           .Set(e => e.Name, entry.Description)
                                                           .SaveAsync(token)
                                                           .Throw();

            return result;

        }, null);
    }
}
