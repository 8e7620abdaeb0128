/*
 * Adds the school, an optional section and the term forms to the update form's fields, for
 * creating a new campaign.
 */
using System.Collections.ObjectModel;

using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Terms.Forms;

namespace galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;

public record CreateCampaignForm : UpdateCampaignForm
{
    public Id SchoolId { get; set; }
    public Id? SectionId { get; set; }
    public ObservableCollection<CreateTermForm> Terms { get; set; }
        = new();
}
