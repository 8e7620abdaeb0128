/*
 * Extends the editable campaign fields with the owning organization and the terms created
 * alongside the campaign.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;

using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns
{
    public record CampaignCreateForm : CampaignUpdateForm
    {
        public Id OrganizationId { get; set; }

        public ObservableCollection<TermCreateForm> Terms { get; set; }

        public CampaignCreateForm()
        {
            // Terms starts empty, never null, after construction.
            Terms = [];
        }
    }
}
