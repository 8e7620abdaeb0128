/*
 * Section read model listing its campaigns; each CampaignModel can point back through Section, but
 * nothing here keeps both sides matched.
 */
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;

using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns.Sections
{
    public record SectionModel : SectionCreateForm
    {
        public ObservableCollection<CampaignModel> Campaigns { get; set; }

        public SectionModel() 
        {
            Campaigns = [];
        }
    }
}
