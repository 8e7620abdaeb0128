/*
 * Term read model carrying its campaign; Campaign and CampaignId are set separately.
 */
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Identifier;


namespace galneTra.Platform.ViewModels.Organizations.Campaigns.Terms
{
    public record TermModel : TermCreateForm
    {
        public CampaignModel? Campaign { get; set; }
    }
}
