/*
 * Section display model that adds the campaigns and groups linked to it.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Naming;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Sections.Forms;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.ViewModels.Branches.Groups;

namespace galneTra.Platform.ViewModels.Campaigns.Sections;

public record SectionModel : CreateSectionForm
{
    /// <summary>
    /// Both lists start empty instead of null, and ObservableCollection raises change notifications
    /// on add or remove so bound views can update.
    /// </summary>
    public ObservableCollection<CampaignModel> Campaigns { get; set; } = new ();
    
    public ObservableCollection<GroupModel> Groups { get; set; } = new ();
}
