namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Stripe-specific references recorded for a payment processed through Stripe.
/// </summary>
public class StripePaymentDetails
{
	/// <summary>
	/// Identifier of the Stripe PaymentIntent behind this payment.
	/// </summary>
	public string PaymentIntentId {set; get;}

	/// <summary>
	/// The Stripe customer ID associated with the payer.
	/// </summary>
	public string CustomerId {set; get;}
}
