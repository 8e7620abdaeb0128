/*
 * Holds the PayPal credentials and connection options in one billing setting and turns them into a
 * flat string map through Config. The values are strings and are never parsed or validated here.
 * The Setting attribute ties the record to BillingSetting, and IHaveKeySecret exposes Key and
 * Secret through a shared contract.
 */
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Economat;

/// <summary>
/// Represents the configuration settings required for integrating with the PayPal APIs. This class specifies the
/// necessary credentials, modes (e.g., sandbox or live), and timeout settings for making API requests to PayPal's
/// services.
/// </summary>
/// <remarks>
/// <para>The <see cref="PaypalSetting"/> defines essential configurations for PayPal API integration. It includes properties
/// for specifying the API mode (sandbox or live), connection timeout, and retry limits for failed requests. Additionally,
/// credentials such as the client ID and client secret are required to authenticate API calls.</para>
/// <para>Example usage:</para>
/// <code language="csharp"><![CDATA[
/// var paypalSettings = new PaypalSetting
/// {
///     Mode = "sandbox",
///     ConnectionTimeout = "30000",
///     RequestRetries = "3",
///     Key = "<YourClientId>",
///     Secret = "<YourClientSecret>"
/// };
/// Console.WriteLine(paypalSettings.Mode); // Output: sandbox
/// ]]></code>
/// </remarks>
[Setting(type: typeof(BillingSetting))]
public record PaypalSetting : IHaveKeySecret
{
    #region properties

    public string Mode { get; set; }

    public string ConnectionTimeout { get; set; }

    public string RequestRetries { get; set; }

    public string Key { get; set; }

    public string Secret { get; set; }

    /// <summary>
    /// Builds a new dictionary on every read, so changes to the properties show up on the next
    /// access and edits to a returned map never reach the record. Key is stored as "clientId" and
    /// Secret as "clientSecret". Null properties become null values rather than missing keys; for
    /// example, a record with only Mode = "live" still yields five entries.
    /// </summary>
    public Dictionary<string, string> Config => new()
                                                {
                                                    ["mode"] = Mode,
                                                    ["connectionTimeout"] = ConnectionTimeout,
                                                    ["requestRetries"] = RequestRetries,
                                                    ["clientId"] = Key,
                                                    ["clientSecret"] = Secret
                                                };

    #endregion
}
