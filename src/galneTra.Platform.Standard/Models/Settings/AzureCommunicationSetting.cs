using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Standard.Models.Settings;

/// <summary>
/// Configuration settings for authenticating and using the Azure Communication Services.
/// </summary>
[Setting(typeof(EmailingSetting))]
public record AzureCommunicationSetting : EmailSettingBase, IHaveEmailTemplates
{
    /// <summary>
    /// Sending counts as enabled only when both Key and Secret are non-empty. Templates play no
    /// part in this check.
    /// </summary>
    public override bool IsEnabled => Key.NotEmpty() && Secret.NotEmpty();

    /// <summary>
    /// Gets or sets the dictionary of email templates. The key is an <see cref="EmailTemplate"/> enum value, the value is the HTML email template.
    /// </summary>
    /// <remarks>
    /// The templates in the dictionary must belong to the <see cref="AzureCommunicationSetting"/>.
    /// </remarks>
    public Dictionary<EmailTemplate, string> Templates { get; set; } = [];
}
