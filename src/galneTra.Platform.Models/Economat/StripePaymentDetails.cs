namespace galneTra.Platform.Models.Economat;

/// <summary>
/// Represents the Stripe identifiers of a payment.
/// </summary>
public class StripePaymentDetails
{
    /// <summary>
    /// Gets or sets the unique identifier for the Stripe payment intent.
    /// </summary>
    public string PaymentIntentId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the customer associated with the Stripe payment.
    /// </summary>
    public string CustomerId { get; set; }
}
