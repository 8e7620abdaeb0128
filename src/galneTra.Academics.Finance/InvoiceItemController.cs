/*
 * Exposes HTTP endpoints for fees billed through a billing plan or directly to a student, and for
 * reading payment progress against them. Each write goes through the base class helpers (AddAsync,
 * UpdateAsync, DeleteAsync) with a callback that checks the caller's write rights on the owning
 * school and either rejects the change with a localized error or returns Ok. The read endpoints
 * load the student, campaign or school first, check view rights on that school through _authz, and
 * then query fees and payments through FinanceService. Amounts are counted only for fees whose due
 * date is already past, compared with the current UTC time.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using galneTra.Academics.HR;
using galneTra.Academics.Security;
using galneTra.Platform.API;
using galneTra.Platform.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Processing;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Standard;
using galneTra.Platform.Models.Standard.Billing;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Extensions;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.ViewModels.Finances.Shared;
using galneTra.Security.Authorization;
using Humanizer;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Finance;

public class InvoiceItemController : ApiController<InvoiceItem, InvoiceItemModel, InvoiceItemController>
{
    /// <summary>
    /// Source of filtered fee, payment and school queries, used by the delete check and by every
    /// read endpoint apart from Get and Invoice.
    /// </summary>
    private readonly FinanceService _finances;

    public InvoiceItemController(FinanceService finances, Factory factory) : base(factory)
    {
        _finances = finances;
    }

    public Task<IActionResult> Add(CreateInvoiceItemForm form, CancellationToken token)
    {
        // The owning school comes from the billing plan when PlanId is set, since a plan's school
        // sits on its campaign. Otherwise it comes from the student. If neither id is given, the
        // callback returns an error instead of Ok.
        return AddAsync<CreateInvoiceItemForm>(form, async entry =>
        {
            if (entry.PlanId.HasValue)
            {
                var plan = await _repository.Of<BillingPlan>(ignoreFilters: true).Include(e => e.Campaign)
                    .FirstAsync(e => e.Id == entry.PlanId, token);
                await EnsureCanWrite(plan.Campaign.SchoolId);
            }
            else if (entry.StudentId.HasValue)
            {
                var student = await _repository.Of<Student>(ignoreFilters: true).FirstAsync(entry.StudentId, token);
                await EnsureCanWrite(student.SchoolId);
            }
            else
            {
                return Error(string.Format(Lang.Either__0__or__1__must_be_specified, "PlanId", "StudentId"));
            }

            // A negative amount is stored as zero rather than rejected, so -50 becomes 0.
            if (entry.Amount < 0)
                entry.Amount = Money.Zero;

            return Ok();
        });
    }
    
    public async Task<InvoiceItemModel> Get(Id id, CancellationToken token)
    {
        return await GetAsync<InvoiceItemModel>(id);
    }

    public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<UpdateInvoiceItemForm> patchDocument,
        CancellationToken token)
    {
        // The callback validates the patched entry in order: a name check against billing plans,
        // clamping a negative amount to zero, then a check on whether the amount changed on a fee
        // that already has a payment.
        return await UpdateAsync(id, patchDocument, 
            async (entry, form) =>
            {
                // Ensure it is not duplicated
                var isDuplicate = await _repository.Of<BillingPlan>(ignoreFilters: true).AnyAsync(
                    predicate: e => e.Name == entry.Name && e.Id == entry.PlanId && e.DeletedOn == null, token);
                // The lookup above matches a billing plan that is not deleted, has the same Id as
                // the entry's PlanId and the same Name as the entry.
                if (isDuplicate)
                    return Error(Lang.Fee_with_same_name_exist_for_this_bill);

                if (entry.Amount < 0)
                    entry.Amount = Money.Zero;

                // The stored row is compared with the patched amount. A payment is looked up only
                // when the two differ, so edits that leave the amount unchanged are never blocked
                // by payments.
                if ((await _repository.Of<InvoiceItem>(false).FirstAsync(entry.Id, token)).Amount != entry.Amount)
                {
                    var payment =
                        await _repository.Of<Payment>(true).FirstOrDefaultAsync(e => e.ItemId == entry.Id, token);
                    if (payment != null)
                    {
                        // The payer is the student whose account owns the payment, in the school
                        // of the staff member behind the payment's bank account. The
                        // null-conditional accesses leave the name blank when no such student is
                        // found.
                        var payer = await _repository.Of<Student>(ignoreFilters: true).FirstOrDefaultAsync(
                            predicate:
                            e => e.AccountId == payment.OwnerId && e.SchoolId == payment.BankAccount.Staff.SchoolId,
                            token);

                        return Error(
                            $"{string.Format(Lang.Cannot_change_amount_of_fee_because_it_has_been_paid__0_Please_delete_the_payment_made_by__1__on__2_f__and_try_again_, Environment.NewLine, payer?.Account?.FullName, payment.CreatedOn)}");
                    }
                }

                return await OkAsync();
            }
        );
    }
    
    public Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        return DeleteAsync(id, async entry =>
        {
            // The fee's school is resolved through FinanceService. Write rights are checked for
            // payments in that school, not for fees.
            var school = await _finances.SchoolOrDefault(e => e.InvoiceItemId = id, token);
            if (school == null) return NotFound<School>(id);
            await _authz.EnsureCanWrite<Payment>(school.Id, token);

            // Only payments that are not soft-deleted block the deletion, so those must be removed
            // first.
            var hasPayments = await _repository.Of<Payment>(ignoreFilters: true)
                .AnyAsync(predicate: e => e.ItemId == entry.Id && e.DeletedOn == null, token);
            if (hasPayments)
            {
                return Error(
                    $"{string.Format(Lang.FeesService_Depending__0_s_should_be_deleted_before_deleting__1_, galneTra.Platform.Extensions.ConversionExtensions.Kind(typeof(Payment)).GetName().Pluralize().ToLower(), galneTra.Platform.Extensions.ConversionExtensions.Kind(typeof(InvoiceItem)).GetName().ToLower())}");
            }

            return await OkAsync();
        });
    }


    public async Task<BillingPlanModel> Invoice(Id invoiceItemId, Id studentId, CancellationToken token)
    {
        var invoiceItem = await _repository.WithLazyLoading().FirstAsync(invoiceItemId, token);

        // The fee is mapped into a new BillingPlanModel, and the student is then mapped onto that
        // same model to fill in its student fields.
        return Map<BillingPlanModel>(await _repository.Of<Student>(ignoreFilters: true).FirstAsync(studentId, token),
            Map<BillingPlanModel>(invoiceItem));
    }

    public async Task<AdvancementModel> AdvancementByCampaign(Id campaignId, CancellationToken token)
    {
        var now = DateTimeOffset.UtcNow;
        var campaign = await _repository.Of<Campaign>(ignoreFilters: true).FirstAsync(campaignId, token);
        await _authz.Ensure(campaign.SchoolId, EntityKind.Campaign, EntityAction.View, token);
        // Only campaign fees already past due are summed. Paid is the sum of each fee's
        // installment amounts, so payments on fees not yet due are left out.
        var invoiceItems = _finances.InvoiceItems(e => e.CampaignId = campaignId)
                .Where(e => e.DueOn < now)
            .ToList();

        // With no overdue fees the model is returned with its default values.
        if (!invoiceItems.Any()) return new AdvancementModel();

        var model = new AdvancementModel
        {
            Total = invoiceItems.Sum(e => e.Amount),
            Paid = invoiceItems.Sum(e => e.Installments.Sum(i => i.Amount))
        };
        return model;
    }

    public async Task<double> AdvancementByStudent(Id studentId, [FromQuery] Id? campaignId,
        CancellationToken token)
    {
        var now = DateTimeOffset.UtcNow;
        var student = await _repository.Of<Student>(ignoreFilters: true).FirstAsync(studentId, token);
        await _authz.Ensure(student.SchoolId, EntityKind.Campaign, EntityAction.View, token);

        // Fees are loaded for the student and, when given, the campaign, then filtered in memory
        // to those past due.
        var _invoiceItems = await _finances.InvoiceItems(e => e.StudentId = studentId, e => e.CampaignId = campaignId)
            .ToListAsync(token);
        var invoiceItems = _invoiceItems
            .Where(e => e.DueOn < now)
            .ToList();

        // Returns a ratio in the range 0 to 1. With nothing due yet, the student counts as fully
        // up to date.
        if (invoiceItems.Count == 0)
            return 1;

        var payments = await _finances.Payments(e => e.CampaignId = campaignId, e => e.StudentId = studentId)
            .ToListAsync(token);

        if (payments.Count == 0) return 0;

        // All of the student's payments are divided by the overdue total, whether or not the paid
        // fees are due. For example, 300 paid against 400 due gives 0.75, and 500 paid gives 1.25,
        // clamped to 1.
        return payments.Count > 0
            ? Math.Clamp((double)(payments.Sum(e => e.Amount.Value) / invoiceItems.Sum(f => f.Amount.Value)), 0,
                1)
            : 0;
    }

    public async Task<MoneyModel> DueByStudent(Id studentId, [FromQuery] Id? campaignId, CancellationToken token)
    {
        var now = DateTimeOffset.UtcNow;
        var student = await _repository.Of<Student>(ignoreFilters: true).FirstAsync(studentId, token);
        await _authz.Ensure(student.SchoolId, EntityKind.Campaign, EntityAction.View, token);
        
        var invoiceItems = await _finances
            .InvoiceItems(e => e.StudentId = studentId, e => e.CampaignId = campaignId)
            .Where(e => e.DueOn < now)
            .ToListAsync(token);
        var payments = await _finances
            .Payments(e => e.StudentId = studentId, e => e.CampaignId = campaignId)
            .ToListAsync(token);

        // With no payments, the full overdue total is returned. For example, 1000 due with 400
        // paid returns 600.
        if (payments.Count == 0) return invoiceItems.Sum(e => e.Amount);

        return invoiceItems.Sum(e => e.Amount) - payments.Sum(e => e.Amount);
    }

    public async Task<MoneyModel> PaidByStudent(Id studentId, [FromQuery] Id? campaignId, CancellationToken token)
    {
        var student = await _repository.Of<Student>(ignoreFilters: true).FirstAsync(studentId, token);
        await _authz.Ensure(student.SchoolId, EntityKind.Campaign, EntityAction.View, token);
        // The student is looked up a second time through EnsureExistAsync after the rights check.
        await _repository.Of<Student>(true).WithLazyLoading().EnsureExistAsync(studentId, token);

        var payments = await _finances.Payments(e => e.StudentId = studentId, e => e.CampaignId = campaignId)
            .ToListAsync(token);

        // An empty payment list yields Money.Zero rather than the sum of an empty set.
        return payments.Count > 0 ? payments.Sum(e => e.Amount) : Money.Zero;
    }


    public async IAsyncEnumerable<InvoiceItemModel> ByGroup(Id groupId, [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        WithLazyLoading();

        var school = await _finances.SchoolOrDefault(queryFilter, token);
        // The school resolved from the query filter decides the view check, which uses the Wing
        // entity kind.
        await _authz.Ensure(school!.Id, EntityKind.Wing, EntityAction.View, token);

        // The group id is folded into the filter. Results come out newest due date first, ties
        // broken by name, and each row is mapped as it is enumerated.
        foreach (var entry in _finances.InvoiceItems(queryFilter.WithGroup(groupId))
                     .Include(e => e.Plan)
                     .OrderByDescending(e => e.DueOn)
                     .ThenBy(e => e.Name))
            yield return Map<InvoiceItemModel>(entry);
    }
    
    public async IAsyncEnumerable<InvoiceItemModel> Query(Id studentId, [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Normalizes the filter with a window of 5 * 365 = 1825 days.
        Normalize(queryFilter, TimeSpan.FromDays(5 * 365));
        WithLazyLoading();

        var student = await _repository.Of<Student>(true).FirstAsync(studentId, token);
        await _authz.Ensure(student.SchoolId, EntityKind.Campaign, EntityAction.View, token);

        foreach (var entry in _finances.InvoiceItems(queryFilter.WithStudent(studentId)).OrderByDescending(e => e.DueOn))
        {
            // Null installment lists become empty lists, and each payment's Item reference is
            // cleared before mapping. This breaks the link from a payment back to its fee.
            entry.Installments = (entry.Installments ?? Enumerable.Empty<Payment>()).Select(e =>
                {
                    if (e != null)
                        e.Item = null;
                    return e;
                }).ToList();

            // Despite its name, remainedAmount holds the amount already paid. RemainedAmount below
            // is the fee amount minus it.
            var remainedAmount = entry.Installments?.Sum(e => e.Amount);
            var dto = Map<InvoiceItemModel>(entry);

            dto.Owner = entry.Plan?.Name ?? entry.Student?.Account?.FullName;
            dto.Amount = entry.Amount;
            dto.RemainedAmount = entry.Amount - remainedAmount;
            dto.AmountString = string.Format(Lang.Amount__0_C2_, entry.Amount);
            // A positive remainder is shown as a currency due string in the current culture. Zero
            // or an overpayment shows the all-paid text.
            dto.RemainedAmountString = entry.Amount - remainedAmount > 0
                ? string.Format(CultureInfo.CurrentCulture, "{0} {1:C2}", Lang.Extensions_Total_Due_, entry.Amount - remainedAmount)
                : Lang.All_Paid;
            // Advancement is a percentage of the fee paid. For example, 50 paid on a 200 fee gives
            // 50 * 100 / 200 = 25. A zero amount gives 0 and avoids a division by zero.
            dto.Advancement = (double?)(entry.Amount > 0 ? remainedAmount?.Value * 100 / entry.Amount.Value : 0);
            dto.Description =
                $"{entry.Name}{Environment.NewLine}{Lang.Date_Added_} {entry.CreatedOn.ToShortDate()}{Environment.NewLine}{Lang.Due_Date} {entry.DueOn.ToShortDate()}";
            // Installments are mapped oldest first only when the filter carries a non-empty
            // StudentId. Otherwise the model gets an empty collection.
            dto.Installments = queryFilter.StudentId.NotEmpty()
                ? entry.Installments?.OrderBy(e => e.CreatedOn).Select(Map<PaymentModel>).ToObservableCollection() : new ObservableCollection<PaymentModel>();

            yield return dto;
        }
    }
}
