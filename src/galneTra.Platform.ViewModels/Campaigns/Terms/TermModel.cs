/*
 * Term display model: the create form's fields plus the campaign object.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Naming;
using galneTra.Platform.Standard.Models.Requests;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Terms.Forms;
using galneTra.Platform.Models.Campaigns;

namespace galneTra.Platform.ViewModels.Campaigns.Terms
{
    public record TermModel : CreateTermForm
    {
        /// <summary>
        /// Marked non-null with default!, yet it holds null until assigned.
        /// </summary>
        public CampaignModel Campaign { get; set; } = default!;
    }
}
