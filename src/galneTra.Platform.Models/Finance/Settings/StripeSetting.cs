using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;


namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Stripe API credentials and webhook secret for card-based payment processing.
/// Stored within the BillingSetting record.
/// </summary>
[Setting(null, null, typeof(BillingSetting))]
public record StripeSetting : IHaveKeySecret
{
	/// <summary>
	/// Stripe API public key, safe to use in front-end code.
	/// </summary>
	public string Key {set; get;}

	/// <summary>
	/// Stripe API secret key. Must remain strictly server-side.
	/// </summary>
	public string Secret {set; get;}

	/// <summary>
	/// Signing secret used to verify that a Stripe webhook request was genuinely sent by Stripe.
	/// </summary>
	public string WebhookSecret {set; get;}
}
