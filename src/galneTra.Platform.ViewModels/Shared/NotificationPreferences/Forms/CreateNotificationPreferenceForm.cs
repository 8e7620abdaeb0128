namespace galneTra.Platform.ViewModels.Shared.NotificationPreferences.Forms;

/// <summary>
/// Represents form that can be used to create new NotificationPreferenceModel in the system
/// </summary>
/// <seealso cref="UpdateNotificationPreferenceForm"/>
public record CreateNotificationPreferenceForm : UpdateNotificationPreferenceForm;
