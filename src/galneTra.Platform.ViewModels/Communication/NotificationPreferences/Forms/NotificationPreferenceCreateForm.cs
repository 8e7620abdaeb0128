using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;

/// <summary>
/// Represents the body for the creation request.
/// </summary>
[SwaggerSchema(Title = "Notification preference create form", Required = new[] { nameof(DoNotDisturb), nameof(Silent), nameof(Vibrate), nameof(Flash) })]
public record NotificationPreferenceCreateForm : NotificationPreferenceUpdateForm;
