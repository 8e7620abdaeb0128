/*
 * Adds read-model sections on top of the create form. It exposes email settings as Preference and
 * hides Auth, Notification and Culture with model types.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;

namespace galneTra.Platform.ViewModels.Shared.Preferences
{
	[SwaggerExclude]
	public record PreferenceModel : PreferenceCreateForm
	{
		/// <summary>
		/// Email data appears here under a different name, so the inherited Email keeps its
		/// create-form type.
		/// </summary>
		public Shared.EmailPreferences.EmailPreferenceModel? Preference { get; set; }

		public Shared.AuthPreferences.AuthPreferenceModel? Auth { get; set; }

		public Communication.NotificationPreferences.NotificationPreferenceModel? Notification { get; set; }

		public Shared.CulturePreferences.CulturePreferenceModel? Culture { get; set; }

	}
}
