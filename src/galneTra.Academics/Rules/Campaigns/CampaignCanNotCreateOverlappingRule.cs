/*
 * Rejects creating a campaign whose dates overlap another campaign that has the same section and
 * the same name; updates and campaigns without a section pass.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Rules.Campaigns
{
    [Display(
        Name = nameof(CampaignCanNotCreateOverlappingRule), 
        Description = nameof(R.Prevents_creation_of_campaigns_with_overlapping_dates_in_the_same_section), 
        ResourceType = typeof(R))]
    public class CampaignCanNotCreateOverlappingRule : BaseRule<Campaign>
    {
        private readonly IRepository<Campaign> _repository;

        public CampaignCanNotCreateOverlappingRule(IRepository<Campaign> repository) => _repository = repository;

        public override string Number => nameof(CampaignCanNotCreateOverlappingRule);

        public override async Task<IActionResult> ValidateAsync(Campaign entity, long? entryId, CancellationToken token)
        {
            // A non-null entryId marks an update, so only creations are checked.
            if (entryId != null) return Error.Ok;

            if (entity.SectionId == null) return Error.Ok;

            // Three cases count as overlap: the new range strictly encloses the stored one, or its
            // start falls within the stored range, or its end does, bounds included. Example: with
            // a stored range of days 10 to 20, a new range of 5 to 12 matches the third case, 12
            // to 15 matches the second, and 21 to 25 matches none.
            return await _repository.AnyAsync(campaign => campaign.SectionId == entity.SectionId &&
                                                  campaign.Name == entity.Name &&
                                                  (entity.StartOn < campaign.StartOn && entity.EndsOn > campaign.EndsOn ||
                                                   entity.StartOn >= campaign.StartOn && entity.StartOn <= campaign.EndsOn ||
                                                   entity.EndsOn >= campaign.StartOn && entity.EndsOn <= campaign.EndsOn), token)
                ? new Error(Lang.Campaign_with_same_section_can_not_overlap) : Error.Ok;
        }
    }
}
