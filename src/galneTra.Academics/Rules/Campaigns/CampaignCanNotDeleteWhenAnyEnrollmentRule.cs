/*
 * Blocks deleting a campaign that has not yet ended while accepted, undeleted enrollments point to
 * it, and reports the campaign name and the enrollment count in the error.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Rules.Campaigns
{
    [Display(
        Name = nameof(CampaignCanNotDeleteWhenAnyEnrollmentRule), 
        Description = nameof(R.Prevents_deletion_of_a_campaign_if_any_enrollments_are_associated_with_it), 
        ResourceType = typeof(R))]
    public class CampaignCanNotDeleteWhenAnyEnrollmentRule : BaseRule<Campaign>
    {
        private readonly IRepository<Campaign> _repository;

        public CampaignCanNotDeleteWhenAnyEnrollmentRule(IRepository<Campaign> repository) => _repository = repository;

        public override string Number => nameof(CampaignCanNotDeleteWhenAnyEnrollmentRule);

        public override async Task<IActionResult> ValidateAsync(Campaign entity, long? entryId, CancellationToken token)
        {
            // Deletion arrives as a null entity with an entryId, so any call carrying an entity
            // passes.
            if (entity != null)             return Error.Ok;

            if (entryId == null) return Error.Ok;

            var campaign = await _repository.Where(e => e.Id == entryId.Value)
                                              .Select(e => new {e.Id, e.Name, e.EndsOn})
                   .FirstOrDefaultAsync(token);

            // An id with no stored campaign passes, since there is nothing to protect.
            if (campaign == null) return Error.Ok;

            // The query is only built here; AnyAsync decides the check and CountAsync runs it
            // again for the message only when the check fails.
            var hasAnyEnrollment = _repository.Of<Enrollment>(true).Where(e => e.CampaignId == campaign.Id && e.DeletedOn == null && e.Status == EnrollmentStatus.Accepted);

            // A campaign whose EndsOn is at or before the current UTC time can be deleted whatever
            // enrollments it holds, and the && skips the enrollment query for it.
            return campaign.EndsOn > DateTimeOffset.UtcNow && await hasAnyEnrollment.AnyAsync(token) ? 
                new Error(string.Format(R.Can_not_delete__0___because__1__students_are_currently_enrolled_to_it_, campaign.Name, await hasAnyEnrollment.CountAsync(token))) : Error.Ok;
        }
    }

}
