/*
 * Section create form: the update fields plus a school identifier.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Campaigns.Sections.Forms;

public record CreateSectionForm : UpdateSectionForm
{
    public Id SchoolId { get; set; }
}
