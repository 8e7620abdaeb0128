namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Paystack-specific identifiers returned when a payment completes through the Paystack
/// gateway.
/// </summary>
public class PaystackPaymentDetails
{
	/// <summary>
	/// Unique transaction reference assigned by Paystack.
	/// </summary>
	public string Reference {set; get;}

	/// <summary>
	/// Authorization code returned by Paystack for the transaction.
	/// </summary>
	public string AuthorizationCode {set; get;}

	/// <summary>
	/// Payment channel used for this transaction, e.g. "card", "bank", "ussd", "qr".
	/// </summary>
	public string Channel {set; get;}

	/// <summary>
	/// Bank or provider through which the payment was processed (e.g., "GTBank", "Mastercard").
	/// </summary>
	public string Provider {set; get;}

	/// <summary>
	/// Paystack subaccount code the transaction's settlement was routed to.
	/// </summary>
	public string SubaccountCode {set; get;}
}
