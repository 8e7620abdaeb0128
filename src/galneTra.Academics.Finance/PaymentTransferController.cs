/*
 * Handles payment transfers between account books. It lists the transfers a caller may see,
 * creates new ones as pending operations, and approves or cancels them. Add binds the chosen
 * payments through PrepareTransfer and records an Operation with a notification for each side. It
 * then grants each notified account read access and approves at once when the caller can write the
 * target book. Approve and Cancel run through UpdateAsync, act only while the operation is
 * Pending, and write the final state and a readable summary into the operation's name. Only
 * Approve moves payments between books.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Security.Accounts;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

public partial class PaymentTransferController : ApiController<PaymentTransfer, PaymentTransferModel, PaymentTransferCreateForm, PaymentTransferUpdateForm, PaymentTransferController>
{
	/// <summary>
	/// Used only by Query to resolve the caller's staff context.
	/// </summary>
	private readonly FinanceService _finances;

	public PaymentTransferController(FinanceService finances, Factory factory) : base(factory)
	{
		_finances = finances;
	}

	public async IAsyncEnumerable<PaymentTransferModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
	{
		// Item2 is compared with the ids of account books and Item3 with organization ids, so they
		// act as the caller's own book and organization.
		var staff = await _finances.GetStaffContext(queryFilter, token);
		// Evaluated once before the query, so the filter below sees a fixed true or false.
		var canReadAccountBooks = await _authz.CanRead<PaymentTransfer>(staff.Item3, null, token);
		// Because && binds tighter than ||, a transfer is shown when the caller's book is either
		// side, or when the caller may read transfers and both books are in the caller's
		// organization. For example, a transfer from organization 5 to 7 reaches an organization 5
		// reader only if one of the books is theirs. The includes load both books, the items and
		// the operation for mapping, newest first.
		var result = Query<SearchFilter<PaymentTransfer>>(new(queryFilter)
		{
			OrderBy = db => db.Include(e => e.Source).Include(e => e.Target).Include(e => e.Items).Include(e => e.Operation).OrderByDescending(e => e.CreatedOn),
			FilterBy = e =>
				e.Source.Id == staff.Item2 || e.Target.Id == staff.Item2 || canReadAccountBooks &&
				e.Source.OrganizationId == staff.Item3 && e.Target.OrganizationId == staff.Item3
		});

		await foreach (var item in result.WithCancellation(token))
		{
			var response = Map<PaymentTransferModel>(item);

			response.CreatedBy = Map<AccountModel>(await _repository.Of<Account>().FirstAsync(item.CreatedBy, token));
			// Name lookups use the key "AccountModel" and an account id, the same key the item
			// loop uses, so the creators of rows and of items share entries.
			response.CreatedByName = await Cached("AccountModel", item.CreatedBy, async () => await _repository.Of<Account>().Where(e => e.Id == item.CreatedBy).Select(e => e.FirstName + " " + e.LastName).FirstAsync(token));

			foreach (var itemModel in response.Items)
			{
				// Links each mapped item back to its entity by id; First throws if no item
				// matches.
				var paymentItem = item.Items.First(i => i.Id == itemModel.Id);
				itemModel.CreatedByName = await Cached("AccountModel", paymentItem.CreatedBy, async () => await _repository.Of<Account>().Where(e => e.Id == paymentItem.CreatedBy).Select(e => e.FirstName + " " + e.LastName).FirstAsync(token));
			}

			// Marks each side as the caller's when its book id equals the caller's book.
			response.Source.IsMine = response.Source.Id == staff.Item2;
			response.Target.IsMine = response.Target.Id == staff.Item2;

			yield return response;
		}
	}

	public async Task<IActionResult> Add(PaymentTransferCreateForm form, CancellationToken token)
	{
		// PrepareTransfer runs first on the new entry. The second callback uses entry.Id and
		// updates the stored transfer, so it relies on the entry being saved by then.
		return await AddAsync(form, entry => PrepareTransfer(form, entry, token), async entry =>
		{
			var source = await _repository.Of<Staff>().Where(e => e.AccountBookId == entry.SourceId).Select(e => new { e.AccountId, e.OrganizationId }).FirstAsync(token);

			// The cast to long? makes a missing staff row give null instead of 0. The target is
			// then notified through the principal account of the target book's organization, using
			// entry.Target loaded in PrepareTransfer.
			var targetAccountId = await _repository.Of<Staff>().Where(e => e.AccountBookId == entry.TargetId).Select(e => (long?)e.AccountId).FirstOrDefaultAsync(token)
					  ?? await _repository.Of<Organization>().Where(e => e.Id == entry.Target.OrganizationId).Select(e => e.Principal.AccountId).FirstAsync(token);

			// The operation starts Pending and takes the description built by PrepareTransfer as
			// its name.
			var operation = new Operation
			{
				Name = entry.Description,
				Action = EntityAction.Add,
				State = ActionState.Pending,
				Entity = EntityKind.Of<PaymentTransfer>(),
				EntityId = entry.Id,
				Notifications =
				[
					new() { AccountId = source.AccountId },
					new() { AccountId = targetAccountId }
				]
			};

			// The operation is stored before the transfer is linked to it, so its Id is available
			// for the OperationId update.
			await _repository.Of<Operation>().AddAsync(operation, token).Throw();
			await _repository.Of<PaymentTransfer>().Update(entry).Set(e => e.OperationId, operation.Id).SaveAsync(token);

			// The list shows the transfers its reader holds a read right on: both sides of the transfer get one.
			foreach (var notification in operation.Notifications)
				await _authz.Grant(entry, notification.AccountId, EntityAction.Read, token).Throw();

			// A caller who can write the target book approves immediately and gets Approve's
			// result; otherwise the transfer stays pending for the target side.
			var targetAccount = await _repository.Of<AccountBook>().FirstAsync(entry.TargetId, token);
			if (await _authz.CanWrite(targetAccount, token))
			{
				return await Approve(entry.Id, token);
			}

			return Ok;
		}, null);
	}

	/// <summary>Binds the form's payments, which must all stand in the source book, to the new transfer and names it.</summary>
	async Task<IActionResult> PrepareTransfer(PaymentTransferCreateForm form, PaymentTransfer entry, CancellationToken token)
	{
		var ids = form.Items.Select(e => (long)e).ToList();
		// Only payments that already sit in the source book match.
		var payments = await _repository.Of<Payment>().Where(e => ids.Contains(e.Id) && e.AccountBookId == entry.SourceId).ToListAsync(token);
		// An empty form, an unknown id, a payment from another book or a repeated id all fail
		// here. For example, ids [4, 4] match one payment against a count of 2.
		if (payments.Count == 0 || payments.Count != ids.Count)
			return Error(R.Please_select_at_least_one_payment_to_transfer_);

		entry.Source = await _repository.Of<AccountBook>().FirstAsync(entry.SourceId, token);
		entry.Target = await _repository.Of<AccountBook>().FirstAsync(entry.TargetId, token);
		entry.Items = [.. payments];
		// Humanizer spells the count, so three payments read as "three".
		entry.Description = $"{R.Transfer} {R.Of.ToLower()} {payments.Count.ToWords()} {R.Payments.ToLower()} {Lang.From.ToLower()} \"{entry.Source!.Name}\" {Lang.To.ToLower()} \"{entry.Target!.Name}\"";
		return Ok;
	}

	/// <summary>The organization's transfers waiting for approval (none when the caller may not read them).</summary>
	public async Task<int> Count(Id organizationId, CancellationToken token)
	{
		// A caller who may not read gets 0 rather than an error.
		if (galneTra.Platform.Standard.Http.HttpExtensions.IsFailure(await EnsureCanRead(organizationId))) return 0;
		// Counts pending transfers into the organization's books only, not transfers out of it.
		return await _repository.CountAsync(e => e.Operation.State == ActionState.Pending && e.Target.OrganizationId == (long)organizationId, token);
	}

	[HttpPut]
	public async Task<IActionResult> Approve(Id id, CancellationToken token)
	{
		return await UpdateAsync(id, async entry =>
		{
			// Taken once so the start and end checks compare against the same instant.
			var utcNow = DateTimeOffset.UtcNow;
			if (entry.Operation.State != ActionState.Pending) return Error(string.Format(R.The__0__is_already__1_, R.Transfer.ToLower(), entry.Operation.State.ToString().ToLower()));
			if (entry.Operation.StartOn > utcNow) return Error(string.Format(R.The__0__is_not_yet_due_for_approval__1_Please_try_again_after__2_, R.Transfer.ToLower(), Environment.NewLine, entry.Operation.StartOn.Humanize()));
			// A past end date stores Expired before the error, so the transfer leaves Pending for
			// good.
			if (entry.Operation.EndsOn < utcNow)
			{
				await _repository.Of<Operation>().Update(entry.Operation).Set(e => e.State, ActionState.Expired).SaveAsync(token);
				return Error(string.Format(R.The__0__has_expired_since__1__and_can_no_longer_be_approved_, R.Transfer.ToLower(), entry.Operation.EndsOn.Humanize()));
			}

			var sourceAccount = await _repository.Of<AccountBook>().Where(e => e.Id == entry.SourceId).Select(e => new { e.Id, e.Name, e.AllowsTransfersOut, e.OrganizationId }).FirstAsync(token);
			// Both books must allow the direction: the source must allow transfers out and the
			// target transfers in.
			if (!sourceAccount.AllowsTransfersOut) return Error(Lang.The_source_account_does_not_allow_direct_out_transfers_);

			var targetAccount = await _repository.Of<AccountBook>().Where(e => e.Id == entry.TargetId).Select(e => new { e.Id, e.Name, e.AllowsTransfersIn, e.OrganizationId }).FirstAsync(token);
			if (!targetAccount.AllowsTransfersIn) return Error(Lang.The_target_account_does_not_allow_direct_transfers_);

			var staff = await _repository.Of<Staff>().Where(e => e.AccountBookId == targetAccount.Id).Select(e => new { e.Id, e.AccountId, e.OrganizationId, e.AccountBookId, OrganizationAccountBookId = e.Organization.AccountBookId }).FirstOrDefaultAsync(token);
			// The holder of the target book may approve, and so may anyone who can write the
			// target's organization. When no staff holds the target book, only the organization
			// route remains.
			if ((staff == null || staff.AccountId != _account.Id) && !await CanWrite(targetAccount.OrganizationId))
			{
				return Error(string.Format(R.You_are_not_authorized_to_approve_this__0__, R.Transfer.ToLower()));
			}

			// Items with no invoice all move to the target book in one update.
			var invoicePayments = await _repository.Of<PaymentTransfer>().Where(e => e.Id == entry.Id).SelectMany(e => e.Items.Where(v => v.InvoiceId == null)).ToListAsync(token);

			await _repository.Of<Payment>().Update(invoicePayments).Set(e => e.AccountBookId, entry.TargetId).SaveAsync(token).Throw();

			// Invoice-linked items move to their invoice's book, not to the target, with one
			// lookup and save per item. For example, three items with one invoice give two moves
			// to the target and one to the invoice's book.
			var paymentsForInvoices = await _repository.Of<PaymentTransfer>().Where(e => e.Id == entry.Id).SelectMany(e => e.Items.Where(v => v.InvoiceId != null)).ToListAsync(token);
			foreach (var invoicePayment in paymentsForInvoices)
			{
				var invoiceAccountBookId = await _repository.Of<Invoice>().Where(e => e.Id == invoicePayment.InvoiceId).Select(e => e.AccountBookId).FirstAsync(token);
				await _repository.Of<Payment>().Update(invoicePayment).Set(e => e.AccountBookId, invoiceAccountBookId).SaveAsync(token).Throw();
			}

			var user = await _repository.Of<Account>().Where(e => e.Id == _account.Id).Select(e => new { e.Id, FullName = e.FirstName + " " + e.LastName }).FirstAsync(token);
			// Count and total cover the items without an invoice as well as the invoice-linked
			// items moved by the loop above.
			entry.Description = $"{user.FullName} {Lang.has.ToLower()} {Lang.Approved.ToLower()} {R.Transfer.ToLower()} {R.Of.ToLower()} {(invoicePayments.Count + paymentsForInvoices.Count).ToWords()} {R.Payments.ToLower()} {Lang.From.ToLower()} \"{sourceAccount.Name}\" {Lang.To.ToLower()} \"{targetAccount.Name}\" {R.Totaling.ToLower()} {invoicePayments.Concat(paymentsForInvoices).Sum(e => e.Amount).FormattedValue()}";
			// Replaces the operation's name with the approval summary and returns the save result.
			return await _repository.Of<Operation>().Update(entry.Operation).Set(e => e.State, ActionState.Approved).Set(e => e.Name, entry.Description).SaveAsync(token).Throw(); }, null);
	}

	[HttpPut]
	public async Task<IActionResult> Cancel(Id id, CancellationToken token)
	{
		return await UpdateAsync(id, async entry =>
		{
			// Unlike Approve, no start or end time is checked.
			if (entry.Operation.State != ActionState.Pending) return Error(string.Format(R.The__0__is_already__1_, R.Transfer.ToLower(), entry.Operation.State.ToString().ToLower()));

			var sourceAccount = await _repository.Of<AccountBook>().Where(e => e.Id == entry.SourceId).Select(e => new { e.Id, e.Name, e.OrganizationId }).FirstAsync(token);

			var targetAccount = await _repository.Of<AccountBook>().Where(e => e.Id == entry.TargetId).Select(e => new { e.Id, e.Name, e.OrganizationId }).FirstAsync(token);

			// The staff member holding the source book is looked up regardless of the target's
			// organization, so a cancel across organizations still finds the source owner.
			var staff = await _repository.Of<Staff>().Where(e => e.AccountBookId == sourceAccount.Id).Select(e => new { e.Id, e.AccountId, e.OrganizationId, e.AccountBookId, OrganizationAccountBookId = e.Organization.AccountBookId }).FirstAsync(token);
			// The holder of the source book may cancel, and so may anyone who can write that staff
			// member's organization.
			if (staff.AccountId != _account.Id && !await CanWrite(staff.OrganizationId))
			{
				return Error(string.Format(R.You_are_not_authorized_to_approve_this__0__, R.Transfer.ToLower()));
			}

			var user = await _repository.Of<Account>().Where(e => e.Id == _account.Id).Select(e => new { e.Id, FullName = e.FirstName + " " + e.LastName }).FirstAsync(token);
			// Like the approve summary, this counts and totals every item on the transfer.
			entry.Description = $"{user.FullName} {Lang.has.ToLower()} {Lang.Cancelled.ToLower()} {R.Transfer.ToLower()} {R.Of.ToLower()} {entry.Items.Count.ToWords()} {R.Payments.ToLower()} {Lang.From.ToLower()} \"{sourceAccount.Name}\" {Lang.To.ToLower()} \"{targetAccount.Name}\" {R.Totaling.ToLower()} {entry.Items.Sum(e => e.Amount).FormattedValue()}";

			// Only the operation's state and name change; the payments stay in the source book.
			return await _repository.Of<Operation>().Update(entry.Operation).Set(e => e.State, ActionState.Cancelled).Set(e => e.Name, entry.Description).SaveAsync(token).Throw();
		}, null);
	}
}
