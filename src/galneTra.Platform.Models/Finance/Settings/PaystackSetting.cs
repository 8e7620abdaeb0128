using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.ViewModels.Finance;


namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Paystack API credentials and capability map for the Paystack payment gateway.
/// The <see cref="SupportedMethods"/> table lists the payment methods available per country.
/// </summary>
[Setting(null, null, typeof(BillingSetting))]
public record PaystackSetting : IHaveKeySecret
{
	/// <summary>
	/// Paystack REST API public key.
	/// </summary>
	public string Key {set; get;}

	/// <summary>
	/// Paystack REST API secret key. Must be kept strictly server-side.
	/// </summary>
	public string Secret {set; get;}

	/// <summary>
	/// The platform's commission rate applied to Paystack transactions, expressed as a
	/// percentage (e.g., 1.65 means 1.65%).
	/// </summary>
	public decimal PlatformCommissionPercent {set; get;}

	/// <summary>
	/// Maps each supported country to the payment methods available there.
	/// Structure: Country → [Method1, Method2, ...]
	/// </summary>
	public IReadOnlySet<Dictionary<Standard.Culture.Country, PaymentMethod[]>> SupportedMethods
	 =>
	new HashSet<Dictionary<Standard.Culture.Country, PaymentMethod[]>>
	{
		new()
		{
			// The map is rebuilt on every read, so edits to the returned set or its arrays never
			// persist. Adding a method or country means changing this initializer. Every listed
			// country currently offers only Card.
			[Country.NGA] = new[] { PaymentMethod.BankCard },
			[Country.GHA] = new[] { PaymentMethod.BankCard },
			[Country.KEN] = new[] { PaymentMethod.BankCard },
			[Country.ZAF] = new[] { PaymentMethod.BankCard },
			[Country.CIV] = new[] { PaymentMethod.BankCard },
		},
	};
}
