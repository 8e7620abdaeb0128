using galneTra.Platform.ViewModels.Shared.NotificationPreferences.Forms;

namespace galneTra.Platform.ViewModels.Shared.NotificationPreferences;

/// <summary>
/// Represents the notification preference's information of the system
/// </summary>
/// <seealso cref="CreateNotificationPreferenceForm"/>
public record NotificationPreferenceModel : CreateNotificationPreferenceForm;
