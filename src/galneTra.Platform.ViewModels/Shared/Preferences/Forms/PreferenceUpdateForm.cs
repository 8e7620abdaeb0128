/*
 * Holds the optional email, auth, notification and culture sections of a preference update. Each
 * property reads and writes through the inherited Model Get and Set, keyed by its own name. This
 * means the values live in the base class's store rather than in fields of this record.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;

namespace galneTra.Platform.ViewModels.Shared.Preferences.Forms
{
	public record PreferenceUpdateForm : Model
	{
		/// <summary>
		/// nameof keeps the storage key equal to the property name, so renaming the property
		/// renames the key too.
		/// </summary>
		public EmailPreferenceUpdateForm? Email { get => Get<EmailPreferenceUpdateForm?>(nameof(Email)); set => Set(value, nameof(Email)); }
		public AuthPreferenceUpdateForm? Auth { get => Get<AuthPreferenceUpdateForm?>(nameof(Auth)); set => Set(value, nameof(Auth)); }
		public NotificationPreferenceUpdateForm? Notification { get => Get<NotificationPreferenceUpdateForm?>(nameof(Notification)); set => Set(value, nameof(Notification)); }
		public CulturePreferenceUpdateForm? Culture { get => Get<CulturePreferenceUpdateForm?>(nameof(Culture)); set => Set(value, nameof(Culture)); }
	}
}
