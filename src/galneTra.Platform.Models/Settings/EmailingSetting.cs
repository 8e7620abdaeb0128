/*
 * Holds email delivery settings: a SendGrid section with an API key and a map from each email
 * template to its identifier.
 */
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.Platform.Models.Settings;

[Setting]
public record EmailingSetting
{
    /// <summary>
    /// A null SendGrid makes the comparison false, so IsConfigured is also false then.
    /// </summary>
    public Boolean IsConfigured => SendGrid?.ApiKey.NotEmpty() == true;
    public SendGridSetting SendGrid { get; set; }
}

[Setting(null, typeof(SendGridSetting), typeof(EmailingSetting))]
public record SendGridSetting
{
    public String ApiKey { get; set; }
    public Dictionary<EmailTemplate, String> Templates { get; set; } = new Dictionary<EmailTemplate, String>();
}
