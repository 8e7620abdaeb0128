namespace galneTra.Platform.Models.Economat;
/// <summary>
/// Contains details for the PayPal invoice.
/// </summary>
public class PayPalInvoiceDetails
{
    /// <summary>
    /// Gets or sets the value of the PayPal invoice id.
    /// </summary>
    /// <value>Invoice identifier received from PayPal.</value>
    public string? InvoiceId { get; set; }

    /// <summary>
    /// Gets or sets the value of the customer identifier.
    /// </summary>
    /// <value>The customer identifier.</value>
    public string? CustomerId { get; set; }
}
