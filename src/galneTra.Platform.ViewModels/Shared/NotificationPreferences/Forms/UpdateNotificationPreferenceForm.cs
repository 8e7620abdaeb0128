using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Shared.NotificationPreferences.Forms;

/// <summary>
/// Represents form that can be used to update Notification Preference in the system
/// </summary>
/// <seealso cref="Model"/>
public record UpdateNotificationPreferenceForm : Model
{
    /// <summary>
    /// Gets or sets a value indicating whether do not disturb
    /// </summary>
    public bool DoNotDisturb { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether silent
    /// </summary>
    public bool Silent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether vibrate
    /// </summary>
    public bool Vibrate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to flash
    /// </summary>
    public bool Flash { get; set; }
}
