using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Economat;

/// <summary>
/// Represents the configuration settings required to integrate with the Stripe APIs for payment processing.
/// </summary>
/// <remarks>
/// <para>The <see cref="StripeSetting"/> defines key attributes for secure interactions with Stripe's API services.
/// This includes sensitive information such as the API key and secret, which are essential for processing payments
/// securely on the platform. These settings enable features like customer management, refunds, and revenue reporting.</para>
/// <para>Example usage:</para>
/// <code language="csharp"><![CDATA[
/// var stripeSettings = new StripeSetting
/// {
///     Key = "pk_test_1234567890",
///     Secret = "sk_test_abcdefghij"
/// };
/// Console.WriteLine(stripeSettings.Key); // Output: pk_test_1234567890
/// ]]></code>
/// </remarks>
[Setting(type: typeof(BillingSetting))]
public record StripeSetting : IHaveKeySecret
{
    /// <inheritdoc />
    public string Key { get; set; }
    /// <inheritdoc />
    public string Secret { get; set; }
    /// <summary>
    /// Gets or sets the secret used for Stripe webhooks.
    /// </summary>
    public string WebhookSecret { get; set; }
}
