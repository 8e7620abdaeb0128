using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Models.Finance.Settings;


/// <summary>
/// Platform-wide billing configuration that aggregates credentials and settings for
/// all three payment processors (Paypal, Stripe, Paystack).
/// </summary>
[Setting]
public record BillingSetting
{
	/// <summary>
	/// PayPal credentials and environment (sandbox vs. live).
	/// </summary>
	public PaypalSetting Paypal { set; get; } = new();

	/// <summary>
	/// Stripe API keys and webhook secret.
	/// </summary>
	public StripeSetting Stripe { set; get; } = new();

	/// <summary>
	/// Paystack API credentials, commission and supported payment methods.
	/// </summary>
	public PaystackSetting Paystack { set; get; } = new();
}
