namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// PayPal-specific references returned when a billing invoice is created through PayPal.
/// </summary>
public class PayPalInvoiceDetails
{
	/// <summary>
	/// Identifier returned by PayPal when the invoice object is created.
	/// </summary>
	public string InvoiceId {set; get;}

	/// <summary>
	/// The PayPal customer account ID associated with the billing contact.
	/// </summary>
	public string CustomerId {set; get;}
}
