/*
 * Groups the four preference update forms so that one request can change email, sign-in,
 * notification and culture settings together. Each property is stored by name through the base
 * model's Get and Set, and reads null when it has not been set.
 */
using galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;

namespace galneTra.Platform.ViewModels.Shared.Preferences.Forms;

public record UpdatePreferenceForm 
	: Standard.Models.Model
{
	/// <summary>
	/// Holds the email preferences, despite its general name.
	/// </summary>
	public UpdateEmailPreferenceForm? Preference
	{
		get => Get<UpdateEmailPreferenceForm?>(nameof(Preference), null);
		set => Set(value, nameof(Preference));
	}

	public UpdateAuthPreferenceForm? Auth
	{
		get => Get<UpdateAuthPreferenceForm?>(nameof(Auth), null);
		set => Set(value, nameof(Auth));
	}

	public UpdateNotificationPreferenceForm? Notification 
	{
		get => Get<UpdateNotificationPreferenceForm?>(nameof(Notification), null);
		set => Set(value, nameof(Notification));
	}

	public UpdateCulturePreferenceForm? Culture
	{
		get => Get<UpdateCulturePreferenceForm?>(nameof(Culture), null);
		set => Set(value, nameof(Culture));
	}
}
