/*
 * Carries a team's editable name and description, both read and written through the base Model's
 * Get and Set.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record TeamUpdateForm : Model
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
