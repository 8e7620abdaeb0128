/*
 * Plain mutable holder for an SMS delivery: recipient, body, sender, provider, country, a quantity
 * and a route string.
 */
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.ViewModels.Communication.Deliveries.Details;

public class SmsDeliveryDetails
{
    public string? Name { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Body { get; set; }
    public string? From { get; set; }
    public SmsProvider Provider { get; set; }
    public Country? Country { get; set; }
    /// <summary>
    /// Zero when never set; nothing here checks its range.
    /// </summary>
    public int Quantity { get; set; }
    public string? Route { get; set; }
}
