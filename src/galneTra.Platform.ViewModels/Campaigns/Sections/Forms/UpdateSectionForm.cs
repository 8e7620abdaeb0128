/*
 * Section text fields, plain auto-properties not using Model's Get and Set.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Campaigns.Sections.Forms;

public record UpdateSectionForm : Model
{
    public string? Name { get; set; }

    public string? Description { get; set; }
}
