using galneTra.Platform.Standard.Models;

using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;

/// <summary>
/// Represents the body for update request.
/// </summary>
[SwaggerSchema(Title = "Notification preference update form", Required = new[] { nameof(DoNotDisturb), nameof(Silent), nameof(Vibrate), nameof(Flash) })]
public record NotificationPreferenceUpdateForm : Model
{
    /// <summary>
    /// Gets or sets a boolean-based value that determines the do not disturb option.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [SwaggerSchema("A boolean value that determines the do not disturb option", Title = nameof(DoNotDisturb))]
    public bool DoNotDisturb { get; set; }

    /// <summary>
    /// Gets or sets a boolean-based value that determines the silent option.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [SwaggerSchema("A boolean value that determines the silent option", Title = nameof(Silent))]
    public bool Silent { get; set; }

    /// <summary>
    /// Gets or sets a boolean-based value that determines the vibration option.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [SwaggerSchema("A boolean value that determines the vibration option", Title = nameof(Vibrate))]
    public bool Vibrate { get; set; }

    /// <summary>
    /// Gets or sets a boolean-based value that determines the flashing options.
    /// </summary>
    /// <remarks>
    /// This property is <b><u>required</u></b>.
    /// </remarks>
    [SwaggerSchema("A boolean value that determines the flash option", Title = nameof(Flash))]
    public bool Flash { get; set; }
}
