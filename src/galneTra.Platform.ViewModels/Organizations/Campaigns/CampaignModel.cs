/*
 * Campaign read model adding its section, term models and a short text label.
 */
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;

using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns
{
    public record CampaignModel : CampaignCreateForm
    {
        public SectionModel Section { get; set; }

        /// <summary>
        /// Hides the inherited Terms, so a CampaignCreateForm reference sees a different list.
        /// </summary>
        public ObservableCollection<TermModel> Terms { get; set; }

        public CampaignModel() : base()
        {
            Terms = [];
        }

        /// <summary>
        /// For example, Name Spring from March to June 2024 gives "Spring Mar 24 - Jun 24"; a null
        /// date prints as empty text.
        /// </summary>
        public override string ToString() => $"{Name} {StartOn?.ToString("MMM\\ yy")} - {EndsOn?.ToString("MMM\\ yy")}";
    }
}
