using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;


namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Connection credentials and environment configuration for the PayPal REST payment
/// processor. Stored within the BillingSetting record; <see cref="Config"/> exposes the
/// values as the flat dictionary the PayPal SDK expects.
/// </summary>
[Setting(null, null, typeof(BillingSetting))]
public record PaypalSetting : IHaveKeySecret
	{
	/// <summary>
	/// Execution environment, e.g. "sandbox" for pre-production testing or "live" for
	/// real transactions. Must align with the credentials (Key/Secret) stored alongside.
	/// </summary>
	public string Mode {set; get;}

	/// <summary>
	/// HTTP request timeout for PayPal API calls.
	/// </summary>
	public string ConnectionTimeout {set; get;}

	/// <summary>
	/// Number of times a failed PayPal API request is retried.
	/// </summary>
	public string RequestRetries {set; get;}

	/// <summary>
	/// PayPal REST client ID.
	/// </summary>
	public string Key {set; get;}

	/// <summary>
	/// PayPal REST client secret. Used alongside <see cref="Key"/> to authenticate
	/// PayPal API requests.
	/// </summary>
	public string Secret {set; get;}

	/// <summary>
	/// Materialises this record as a PayPal SDK configuration dictionary, built on demand
	/// so the rest of the application can remain strongly typed.
	/// </summary>
	public Dictionary<string, string> Config
		 =>
		new()
		{
			["mode"] = Mode,
			["connectionTimeout"] = ConnectionTimeout,
			["requestRetries"] = RequestRetries,
			["clientId"] = Key, // paypal call client key Public Key as "client Id
			["clientSecret"] = Secret
		};
}
