/*
 * Checks an enrollment removal against its campaign's end date. The check runs only when no entity
 * is passed but an entry id is. It loads that enrollment's status and campaign end, then rejects
 * it if the campaign has ended and the status is not Waiting.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules.Enrollments
{
    [Display(Name = nameof(EnrollmentCanOnlyDeleteWaitingOrActiveCampaignRule), Description = nameof(R.Prevents_deletion_of_accepted_enrollments_in_ended_campaigns), ResourceType = typeof(R))]
    public class EnrollmentCanOnlyDeleteWaitingOrActiveCampaignRule : BaseRule<Enrollment>
    {
        private readonly IRepository<Enrollment> _repository;

        public EnrollmentCanOnlyDeleteWaitingOrActiveCampaignRule(IRepository<Enrollment> repository)
        {
            _repository = repository;
        }
        public override string Number => nameof(EnrollmentCanOnlyDeleteWaitingOrActiveCampaignRule);
        /// <summary>
        /// A non-null entity or a missing entry id skips the query and returns Error.Ok.
        /// </summary>
        public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
        {
            if (entity == null && entryId != null)
            {
                var now = DateTimeOffset.UtcNow;
                // The query reads only status and campaign end date, so it does not load the full
                // enrollment.
                var enrollment = await _repository.Where(e => e.Id == entryId).Select(e => new
                {
                    e.Status,

                    CampaignEndsOn = e.Campaign.EndsOn,
                }).FirstOrDefaultAsync(token);
                // An unknown id is not reported by this rule.
                if (enrollment == null) return Error.Ok;

                // A campaign that ended yesterday with a non-Waiting status fails. An end date
                // equal to now, or a Waiting status, passes.
                if (enrollment.CampaignEndsOn < now && enrollment.Status != Academics.ViewModels.Studies.Enums.EnrollmentStatus.Waiting)
                    return new Error(R.EnrollmeThe_enrollment_is_not_in_waiting_state_and_can_not_be_deleted_);
            }
            return Error.Ok;
        }
    }
}
