using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Models.Communication;

/// <summary>
/// Represents the details required for delivering an SMS message, including recipient information and message content.
/// </summary>
/// <remarks>
/// This class encapsulates all necessary components for sending an SMS, such as phone number, message text, sender name, and provider. It also includes additional parameters like country code and routing information for optimized delivery. This makes it suitable for both simple notifications and complex communication scenarios involving multiple providers or regions.
/// Example usage:
/// <code language="csharp"><![CDATA[
/// var smsDetails = new SmsDeliveryDetails
/// {
///     Name = "John Doe",
///     PhoneNumber = "+15555550100",
///     Body = "Hello John, your verification code is 123456.",
///     From = "School Name"
/// };
/// ]]></code>
/// </remarks>
public class SmsDeliveryDetails
{
    /// <summary>
    /// Gets or sets the name of the person or entity receiving this SMS message.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// Gets or sets the phone number of the intended recipient.
    /// </summary>
    public string PhoneNumber { get; set; }
    
    /// <summary>
    /// Gets or sets the main content/body of the SMS message.
    /// </summary>
    public string Body { get; set; }
    
    /// <summary>
    /// Gets or sets the sender's name or identifier shown on the recipient's device.
    /// </summary>
    public string From { get; set; }
    
    /// <summary>
    /// Gets or sets the SMS provider to use for delivery.
    /// </summary>
    public SmsProvider Provider { get; set; }

    #region world

    /// <summary>
    /// Gets or sets the country associated with this delivery (optional for region-specific routing).
    /// </summary>
    public Country Country { get; set; }
    
    #endregion

    #region solution

    /// <summary>
    /// Gets or sets the quantity of SMS messages to be sent in this delivery.
    /// </summary>
    public int Quantity { get; set; }
    
    /// <summary>
    /// Gets or sets the routing information for SMS delivery.
    /// </summary>
    public string Route { get; set; }
    
    #endregion
}
