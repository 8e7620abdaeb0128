/*
 * Term create form: the update fields plus the parent campaign's identifier.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Campaigns.Terms.Forms;

public record CreateTermForm : UpdateTermForm
{
    public Id CampaignId { get; set; } = default!;
}
