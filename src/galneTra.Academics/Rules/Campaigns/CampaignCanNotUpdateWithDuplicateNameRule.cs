/*
 * Rejects updating a campaign to an empty name or to a name already used by another campaign in
 * the same organization.
 */
using System.ComponentModel.DataAnnotations;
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
        Name = nameof(CampaignCanNotUpdateWithDuplicateNameRule), 
        Description = nameof(R.Prevents_updating_campaigns_with_duplicate_names), 
        ResourceType = typeof(R))]
    public class CampaignCanNotUpdateWithDuplicateNameRule : BaseRule<Campaign>
    {
        private readonly IRepository<Campaign> _repository;

        public CampaignCanNotUpdateWithDuplicateNameRule(IRepository<Campaign> repository) => _repository = repository;

        public override string Number => nameof(CampaignCanNotUpdateWithDuplicateNameRule);

        public override async Task<IActionResult> ValidateAsync(Campaign entity, long? entryId, CancellationToken token)
        {
            // Runs only on update, when both an entryId and an entity are given; creation and
            // deletion pass.
            if (entryId == null || entity == null) return Error.Ok;

            if (string.IsNullOrEmpty(entity.Name)) return new Error(Lang.Campaign_name_can_not_be_empty);

            // Other campaigns are those whose Id differs from entity.Id, so the campaign never
            // clashes with its own stored name; names must match exactly within the same
            // OrganizationId.
            return await _repository.AnyAsync(e => e.Id != entity.Id && e.OrganizationId == entity.OrganizationId && e.Name == entity.Name, token) ? new Error(Lang.Campaign_with_same_name_exist_) : Error.Ok;
        }
    }

}
