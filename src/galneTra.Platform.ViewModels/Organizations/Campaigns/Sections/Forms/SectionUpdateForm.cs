/*
 * Holds a section's editable name and description, both stored through the base Model's Get and
 * Set accessors rather than backing fields.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;

public record SectionUpdateForm : Model
{
    public string Name
    {
        get => Get<string>();
        set => Set(value);
    }

    public string Description
    {
        get => Get<string>();
        set => Set(value);
    }
}
