/*
 * Term creation form tying the inherited term fields to a campaign id.
 */
using galneTra.Platform.Standard.Models.Identifier;


namespace galneTra.Platform.ViewModels.Organizations.Campaigns.Terms
{
    public record TermCreateForm : TermUpdateForm
    {
        public Id CampaignId { get; set; }
    }
}
