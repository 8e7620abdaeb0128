/*
 * Blocks creating an enrollment unless it names a billing plan offered to its group within its
 * campaign. Calls with an entry id or no entity pass. Otherwise one error is built up front and
 * returned when the plan id is missing or no matching group payment plan exists.
 */
#nullable enable

using Microsoft.AspNetCore.Mvc;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities.Rules;
using System.ComponentModel.DataAnnotations;


using galneTra.Platform.Models.Shared.Rules;

namespace galneTra.Academics.Rules.Enrollments;

/// <summary>
/// Prevents creating a new student enrollment without an associated billing plan.
/// </summary>
[Display(
    Name = nameof(EnrollmentRequiresBillingPlanRule),
    Description = "Ensures_that_a_student_enrollment_has_an_associated_billing_plan",
    ResourceType = typeof(R))]
public class EnrollmentRequiresBillingPlanRule(IRepository<Enrollment> repository) : DbRule<Enrollment>(repository)
{
    public override string Number => nameof(EnrollmentRequiresBillingPlanRule);

    public override async Task<IActionResult> ValidateAsync(Enrollment? entity, long? entryId, CancellationToken token)
    {
        // Only new enrollments (no entry id) are validated; an edit passes.
        if (entryId.HasValue) return Error.Ok;

        // With no entity passed in, the rule passes.
        if (entity == null) return Error.Ok;

        // The message is built once and shared by both failing branches; its {0} placeholder takes
        // a line break before the closing request.
        var error = new Error(Lang.Rule_Violation, string.Format(Lang.Payment_plan_is_required_for_new_enrollments__0_, Environment.NewLine) + Lang.Please_assign_a_plan_before_proceeding_);

        if (entity.PlanId == null) return error;

        // The plan must be a group payment plan of the enrollment's own group, and its payment
        // plan must carry the enrollment's campaign id; a plan from another group or campaign
        // fails.
        var exists = await _repository.Of<GroupPaymentPlan>().AnyAsync(e =>
            e.Id == entity.PlanId &&
            e.GroupId == entity.GroupId &&
            e.PaymentPlan.CampaignId == entity.CampaignId, token);

        return !exists ? error : Error.Ok;
    }
}
