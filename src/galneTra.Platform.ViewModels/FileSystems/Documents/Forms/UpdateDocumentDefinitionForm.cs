/*
 * Name is read and written through the inherited Model Get and Set, keyed by its property name.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.FileSystems.Documents.Forms;

public record UpdateDocumentDefinitionForm : Model
{
    public string? Name
    {
        get => Get<string?>(nameof(Name), null);
        set => Set(value, nameof(Name));
    }
}
