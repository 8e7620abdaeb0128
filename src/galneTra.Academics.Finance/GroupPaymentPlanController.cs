/*
 * Serves group payment plans, which tie a group to a payment plan. It creates, patches, reads,
 * deletes and lists them, and builds per-student views of invoices and payments. Add checks that
 * the group's school and the campaign share one organization, then links the entry to a stored
 * payment plan or stores the plan sent with the form. Invoices builds one view per enrollment of a
 * student, and both Invoice and GetEnrollmentDuesAsync filter its output. All data access goes
 * through the inherited _repository.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;

using galneTra.Academics.Models.Finance;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.ViewModels;

namespace galneTra.Academics.Finance;

public class GroupPaymentPlanController(FinanceService finances, Platform.Standard.Constructs.Types.Factory factory) : ApiController<GroupPaymentPlan, GroupPaymentPlanModel, GroupPaymentPlanCreateForm,
    GroupPaymentPlanUpdateForm, GroupPaymentPlanController>(factory)
{
    readonly FinanceService _finances = finances;

    #region  UPDATERS

    /// <summary>
    /// Runs inside AddAsync on the entry built from the form and returns either an error result or
    /// Ok once the entry refers to a stored payment plan.
    /// </summary>
    public Task<IActionResult> Add(GroupPaymentPlanCreateForm form, CancellationToken token) => AddAsync(form, async entry =>
    {
        // Null when PaymentPlanId matches no stored plan, which sends the flow to the
        // embedded-plan branch below.
        var paymentPlan = await this._repository.Of < PaymentPlan >(true)
            .FirstOrDefaultAsync(e => e.Id == entry.PaymentPlanId, token);

        // Projects only the name and the organization of the group's school, reached through its
        // track; FirstAsync fails when GroupId matches no group.
        var group = await this._repository.Of<Group>(true)
           .Where(e => e.Id == entry.GroupId)
           .Select(e => new { e.Name, Track = new { School = new { e.Track.School.OrganizationId } } })
           .FirstAsync(token);

        // The campaign comes from the stored plan's CampaignId, else from the form's embedded
        // plan, else null. For example, a stored plan with campaign 7 gives campaign 7. No stored
        // plan but an embedded one with campaign 9 gives 9. A stored plan whose CampaignId is null
        // also falls through to the embedded plan.
        var campaign = paymentPlan?.CampaignId != null ?
            await this._repository.Of<Campaign>(true).Where(e => e.Id == paymentPlan.CampaignId).Select(e => new { e.Name, e.OrganizationId }).FirstAsync(token) :
            entry.PaymentPlan != null ? await this._repository.Of<Campaign>(true).Where(e => e.Id == entry.PaymentPlan.CampaignId).Select(e => new { e.Name, e.OrganizationId }).FirstAsync(token) :
            null;

        ArgumentNullException.ThrowIfNull(group, "GroupId");
        // A null campaign, meaning neither a stored nor an embedded plan names one, throws here,
        // before the organization comparison can dereference it.
        ArgumentNullException.ThrowIfNull(campaign, "campaign");

        if (group.Track.School.OrganizationId != campaign.OrganizationId)
        {
            return this.Error(string.Format(R.Must_belong_to_the_same_organization_, group.Name, campaign.Name));
        }

        // Only when no stored plan matched is the embedded plan used; if there is none, the
        // request is rejected.
        if(paymentPlan == null)
        {
            if(entry.PaymentPlan == null)
            {
                return this.Error(R.Payment_plan_is_required_for_group_payment_plan_creation_);
            }

            await this._repository.Of<PaymentPlan>(true)
            .AddAsync(entry.PaymentPlan, token)
            .Throw();
            // Takes the key from the plan just added so the group payment plan refers to it by id.
            entry.PaymentPlanId = entry.PaymentPlan.Id;

        }

        // Past this point the entry carries only PaymentPlanId, with the navigation cleared
        // whether the plan was stored or newly added.
        entry.PaymentPlan = null;

        return this.Ok;
    });

    #endregion

    /// <summary>
    /// After the patch, rejects the change when another group payment plan has a plan with the same
    /// campaign and name; e.Id != entry.Id keeps the entry from matching itself.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<GroupPaymentPlanUpdateForm> patchDocument, CancellationToken token) => UpdateAsync(id, patchDocument, async (entry, e) =>
    {
        if (await this._repository.Of<GroupPaymentPlan>(true)
            .AnyAsync(e => e.PaymentPlan.CampaignId == entry.PaymentPlan.CampaignId &&
                           e.PaymentPlan.Name == entry.PaymentPlan.Name &&
                            e.Id != entry.Id, token))
        {
            return this.Error(R.Bill_with_same_name_exist_for_this_group);
        }

        return await this.OkAsync();
    });

    /// <summary>
    /// Loads only top-level invoices (ParentId null), not the per-student copies, together with the
    /// group and its enrollments.
    /// </summary>
    public Task<GroupPaymentPlanModel> Get(Id id, CancellationToken token) => GetAsync<GroupPaymentPlanModel>(id, e => e.Include(v => v.PaymentPlan).ThenInclude(v => v.Invoices.Where(i => i.ParentId == null)).Include(v => v.Group).ThenInclude(v => v.Enrollments));

    [HttpGet("{id}/{groupId}/{campaignId}")]
    public async Task<GroupPaymentPlanModel> Get(Id id, [FromRoute] Id groupId, [FromRoute] Id campaignId, CancellationToken token) => await GetAsync<GroupPaymentPlanModel>(id);

    /// <summary>
    /// Deletion is refused while the linked payment plan still has any invoice whose DeletedOn is
    /// unset.
    /// </summary>
    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id, async entry =>
    {
        if (await this._repository.Of<PaymentPlan>(true)
            .AnyAsync(e => e.Id == entry.PaymentPlanId && e.Invoices.Any(i => (i.DeletedOn == null)), token))
        {
            return this.Error($"{string.Format(R.Depending__0_s_should_be_deleted_before_deleting__1_, R.ResourceManager.GetString("Invoice"), galneTra.Platform.Standard.Lang.ResourceManager.GetString("Invoice"))}");
        }

        return this.Ok;
    });
    async public Task<GroupPaymentPlanModel> Invoice([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // The plan of the invoice the payment settles, showing that invoice and that payment only.
        long? paymentId = queryFilter.PaymentId;
        // A payment on a student's copy resolves to the parent invoice, the one the plan lists.
        // For example, a payment on copy 42 with parent 10 gives 10, while a payment directly on
        // invoice 10 also gives 10.
        var invoiceId = await _repository.Of<Payment>(true)
            .Where(e => e.Id == paymentId)
            .Select(e => e.Invoice!.ParentId ?? e.InvoiceId)
            .FirstOrDefaultAsync(token);

        // An unknown payment, or a payment with no invoice, yields a null result.
        if (invoiceId == null) return default!;

        // Reuses Invoices with the same filter, so StudentId must also be set and the same
        // permission check applies.
        await foreach (var plan in Invoices(queryFilter, token))
        {
            var invoice = plan.PaymentPlan.Invoices?.FirstOrDefault(e => e.Id == invoiceId);
            if (invoice is null) continue;

            // The model's installments merge payments from the parent and from the copies, so only
            // the one whose id equals paymentId is kept.
            invoice.Installments = [.. invoice.Installments!.Where(v => v.Id == paymentId)];
            plan.PaymentPlan.Invoices = [invoice];
            return plan;
        }

        // Reached when none of the student's enrolled plans contains the invoice.
        return default!;
    }

    async public IAsyncEnumerable<GroupPaymentPlanModel> Invoices([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // One entry per plan the student is enrolled on, with the student's invoices of that plan
        // and what was paid on them.
        long? studentId = queryFilter.StudentId, groupId = queryFilter.GroupId, campaignId = queryFilter.CampaignId;
        // FirstAsync fails if StudentId matches no student; the account is included for the
        // StudentModel mapping below.
        var student = await _repository.Of<Student>(true)
            .Include(e => e.Account)
            .FirstAsync(e => e.Id == studentId, token);

        // Read permission on payments in the student's school organization is checked before any
        // enrollment or invoice is loaded.
        await _authz.EnsureCanRead<Payment>(await GetOrganizationId<School>(student.SchoolId), token: token);

        // Only live enrollments that have a plan are taken; a null group or campaign filter
        // matches every enrollment.
        var enrollments = await _repository.Of<Enrollment>(true)
            .Where(e => e.StudentId == studentId && e.PlanId != null && e.DeletedOn == null)
            .Where(e => groupId == null || e.GroupId == groupId)
            .Where(e => campaignId == null || e.CampaignId == campaignId)
            .Include(e => e.Group)
            .Include(e => e.Plan).ThenInclude(e => e.PaymentPlan)
            .ToListAsync(token);

        // Runs one invoice query per enrollment.
        foreach (var enrollment in enrollments)
        {
            // A plan's invoices stand on the organization's book; the student's payments go to their copies on the student's book.
            var invoices = await _repository.Of<Invoice>(true)
                .Where(e => e.PaymentPlanId == enrollment.Plan.PaymentPlanId && e.ParentId == null)
                .Include(e => e.Installments)
                .Include(e => e.Children.Where(v => v.AccountBookId == student.AccountBookId)).ThenInclude(e => e.Installments)
                .OrderBy(e => e.DueOn)
                .ToListAsync(token);

            var plan = Map<PaymentPlanModel>(enrollment.Plan.PaymentPlan);
            plan.Invoices = [.. invoices.Select(invoice =>
            {
                var model = Map<InvoiceModel>(invoice);
                // Installments on the organization's invoice and on the student's copies are
                // listed together.
                model.Installments = [.. invoice.Installments.Concat(invoice.Children.SelectMany(e => e.Installments)).Select(Map<Platform.ViewModels.Finance.PaymentModel>)];
                // For example, 30 paid on the parent invoice and 20 on the student's copy give an
                // AmountPaid of 50.
                model.AmountPaid = (MoneyModel)invoice.Installments.Concat(invoice.Children.SelectMany(e => e.Installments)).Sum(e => e.Amount);
                return model;
            })];

            var groupPaymentPlan = Map<GroupPaymentPlanModel>(enrollment.Plan);
            groupPaymentPlan.Student = Map<Academics.ViewModels.Students.StudentModel>(student);
            groupPaymentPlan.Group = Map<Academics.ViewModels.Branches.Groups.GroupModel>(enrollment.Group);
            groupPaymentPlan.PaymentPlan = plan;
            // Amount sums every top-level invoice of the plan in due-date order, whatever was paid
            // on it.
            groupPaymentPlan.Amount = (MoneyModel)invoices.Sum(e => e.Amount);
            // In the plan's own currency and country, so the amount due (Amount - AmountPaid) can be taken.
            groupPaymentPlan.AmountPaid = new MoneyModel { Value = plan.Invoices.Sum(e => e.AmountPaid?.Value ?? 0), Currency = groupPaymentPlan.Amount.Currency, Country = groupPaymentPlan.Amount.Country };

            yield return groupPaymentPlan;
        }
    }

    /// <summary>
    /// The plans of the student's enrollments that are still owed on: their invoices ask more than was paid.
    /// </summary>
    [NonAction]
    async public IAsyncEnumerable<GroupPaymentPlanModel> GetEnrollmentDuesAsync(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        // Streams from Invoices and keeps only plans whose AmountDue is above zero, so an
        // enrollment that is fully paid or overpaid is dropped.
        await foreach (var plan in Invoices(queryFilter, token))
            if (plan.AmountDue > MoneyModel.Zero)
                yield return plan;
    }

    /// <summary>
    /// Lists live group payment plans, optionally narrowed to a group and to the campaign of their
    /// payment plan; a null filter matches all of them.
    /// </summary>
    async public IAsyncEnumerable<GroupPaymentPlanModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        long? groupId = queryFilter.GroupId, campaignId = queryFilter.CampaignId;
        // Uses the same includes as Get, so each plan carries only its top-level invoices plus its
        // group's enrollments.
        await foreach (var model in base.Query(queryFilter,
                           e => e.DeletedOn == null && (groupId == null || e.GroupId == groupId) && (campaignId == null || e.PaymentPlan.CampaignId == campaignId),
                           e => e.Include(v => v.PaymentPlan).ThenInclude(v => v.Invoices.Where(i => i.ParentId == null)).Include(v => v.Group).ThenInclude(v => v.Enrollments)).WithCancellation(token))
            yield return model;
    }
}
