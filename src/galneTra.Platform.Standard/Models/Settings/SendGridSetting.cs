/*
 * Configures SendGrid on top of the shared email settings. It counts as enabled only when Secret
 * is set, and it maps email template kinds to optional strings.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting(ClassType = typeof(EmailingSetting))]
public record SendGridSetting : EmailSettingBase, IHaveEmailTemplates
{
    #region Public
    
    public override bool IsEnabled => Secret.NotEmpty();
    public Dictionary<EmailTemplate, string?> Templates { get; set; }

    #endregion

    #region Constructors

    public SendGridSetting()
    {
        // Starts as an empty map, so Templates is never null unless a caller replaces it.
        Templates = [];
    }

    #endregion
}
