/*
 * Extends the update form into a create form by adding the account and optional culture IDs. It
 * also redeclares the four preference sections with create-form types.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Communication.NotificationPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;

namespace galneTra.Platform.ViewModels.Shared.Preferences.Forms
{
	public record PreferenceCreateForm : PreferenceUpdateForm
	{
		/// <summary>
		/// Nullable, so a create form may omit the culture, while AccountId is a non-nullable Id
		/// and always carries a value.
		/// </summary>
		public Id? CultureId { get; set; }
		public Id AccountId { get; set; }
		/// <summary>
		/// Hides the inherited Email as a plain auto-property. Values set through this type are
		/// stored apart from the base class's Get/Set-backed Email.
		/// </summary>
		public EmailPreferenceCreateForm? Email { get; set; }
		public AuthPreferenceCreateForm? Auth { get; set; }
		public NotificationPreferenceCreateForm? Notification { get; set; }
		public CulturePreferenceCreateForm? Culture { get; set; }
	}
}
