/*
 * Rejects a group payment plan when the same group already has one whose payment plan shares its
 * name and campaign. The check runs only without an entryId and only when a payment plan is
 * attached. It then makes a single AnyAsync query.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Models.Finance;

namespace galneTra.Academics.Rules.Groups
{
    [Display(Name = nameof(GroupPaymentPlanCanNotCreateWithDuplicateNameRule), Description = "Prevents_creation_of_group_payment_plans_with_duplicate_names_within_same_group_and_campaign", ResourceType = typeof(R))]
    public class GroupPaymentPlanCanNotCreateWithDuplicateNameRule : BaseRule<GroupPaymentPlan>
    {
        private readonly IRepository<GroupPaymentPlan> _repository;

        public GroupPaymentPlanCanNotCreateWithDuplicateNameRule(IRepository<GroupPaymentPlan> repository)
        {
            _repository = repository;
        }

        public override string Number { get; set; } = nameof(GroupPaymentPlanCanNotCreateWithDuplicateNameRule);

        public override async Task<IActionResult> ValidateAsync(GroupPaymentPlan entity, long? entryId, CancellationToken token)
        {
            if (entryId.HasValue) return Error.Ok;
            // A null entity or a missing PaymentPlan passes, because the name and campaign to
            // compare come from it.
            if (entity?.PaymentPlan == null) return Error.Ok;

            // All three values must match. An existing "Term 1" plan in campaign 5 for group 3
            // blocks another "Term 1" there, but group 4 or campaign 6 may use the name.
            var exists = await _repository.AnyAsync(e =>
                e.PaymentPlan.Name == entity.PaymentPlan.Name &&
                e.PaymentPlan.CampaignId == entity.PaymentPlan.CampaignId &&
                e.GroupId == entity.GroupId, token);

            return exists ? new Error(R.Bill_with_same_name_exist_for_this_group) : Error.Ok;
        }
    }
}
