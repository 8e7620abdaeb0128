/*
 * Two email opt-in flags, read and written through the base model's Get and Set, with false passed
 * as the default.
 */
namespace galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;

using galneTra.Platform.Standard.Models;

public record EmailPreferenceUpdateForm : Model
{
    public bool Newsletters { get => Get(nameof(Newsletters), false); set => Set(value); }

    public bool SoftwareUpdates { get => Get(nameof(SoftwareUpdates), false); set => Set(value); }
}
