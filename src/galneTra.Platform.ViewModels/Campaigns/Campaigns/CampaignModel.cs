/*
 * Campaign display model: the create form's fields, its single section, its terms and a text
 * label.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Naming;
using galneTra.Platform.Standard.Models.Requests;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Campaigns.Sections;
using galneTra.Platform.ViewModels.Campaigns.Terms;

namespace galneTra.Platform.ViewModels.Campaigns.Campaigns
{
    public record CampaignModel : CreateCampaignForm
    {
        public SectionModel Section { get; set; } = default!;

        public ObservableCollection<TermModel> Terms { get; set; } = new();

        /// <summary>
        /// The label is the name, then each date as an abbreviated month and a two-digit year; a
        /// null name or date gives an empty piece.
        /// </summary>
        public override string ToString() =>  $"{Name} {StartOn:MMM\\ yy} - {EndsOn:MMM\\ yy}";
    }
}
