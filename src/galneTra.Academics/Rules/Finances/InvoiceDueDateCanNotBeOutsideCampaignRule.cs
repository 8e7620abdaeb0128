/*
 * Validates an invoice against the campaign of its payment plan. It looks up the plan by the
 * invoice's PaymentPlanId, reads only the campaign's start and end dates, and returns a formatted
 * error when the due date lies outside that range. A null invoice, or a PaymentPlanId that matches
 * no plan, passes without error.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard;

namespace galneTra.Academics.Rules.Finances
{
    [Display(Name = nameof(InvoiceDueDateCanNotBeOutsideCampaignRule), Description = "Ensures_that_invoices_due_date_falls_within_an_active_campaign", ResourceType = typeof(R))]
    public class InvoiceDueDateCanNotBeOutsideCampaignRule : BaseRule<Invoice>
    {
        /// <summary>
        /// Although typed for invoices, this repository is also used to query payment plans through
        /// Of&lt;PaymentPlan&gt;.
        /// </summary>
        private readonly IRepository<Invoice> _repository;

        public InvoiceDueDateCanNotBeOutsideCampaignRule(
            IRepository<Invoice> repository
            )
        {
            _repository = repository;
        }

        public override string Number { get; set; } = nameof(InvoiceDueDateCanNotBeOutsideCampaignRule);

        public override async Task<IActionResult> ValidateAsync(Invoice entity, long? entryId, CancellationToken token)
        {
            if (entity is null)
                return Error.Ok;

            // Projects just the two campaign dates, so the plan and campaign entities are not
            // loaded. FirstOrDefaultAsync yields null when no plan has that id.
            var paymentPlan = await _repository
                .Of<PaymentPlan>(true)
                .Where(e => e.Id == entity.PaymentPlanId)
                .Select(e => new
                {
                    e.Campaign.StartOn,
                    e.Campaign.EndsOn
                })
                .FirstOrDefaultAsync(token);

            if (paymentPlan is null)
                return Error.Ok;

            // Both ends are inclusive. For a campaign from 1 March to 30 June, a due date of 30
            // June passes and 1 July fails.
            if (entity.DueOn < paymentPlan.StartOn || entity.DueOn > paymentPlan.EndsOn)
                return new Error(
                    Lang.Invalid_Due_Date,
                    string.Format(Lang.The_invoice_due_date__0_d__must_fall_within_the_active_campaign_period_from__1_d__to__2_d__,
                        entity.DueOn,
                        paymentPlan.StartOn,
                        paymentPlan.EndsOn));

            return Error.Ok;
        }
    }
}
