/*
 * Holds a key and one newsletter list per language, English and French, grouped under the emailing
 * settings.
 */
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Portal.Models.Settings
{
    [Setting(ClassType = typeof(EmailingSetting))]
    public record MailChimpSetting
    {
        public string? Key { get; set; }
        public string? NewsletterListEng { get; set; }
        public string? NewsletterListFr { get; set; }
    }

}
