/*
 * Extends business settings with public Facebook, Google and Stripe keys and a settings value of
 * any type.
 */
using System;

using galneTra.Platform.Standard.Models.Settings;

namespace galneTra.Platform.ViewModels.Shared;

public record SettingsModel : BusinessSetting
{
	public PublicKeys Keys { get; set; }

	public Object Settings { get; set; }

	public record PublicKeys
	{
		public String Facebook { get; set; }

		public String Google { get; set; }

		public String Stripe { get; set; }
	}
}
