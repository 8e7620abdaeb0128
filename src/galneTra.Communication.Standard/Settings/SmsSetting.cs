/*
 * Gathers per-vendor SMS settings and a list of sending profiles. The whole setting is enabled
 * when at least one profile is itself enabled and the setting for that profile's vendor is also
 * enabled. A profile whose vendor matches none of the five listed vendors never counts.
 */
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Communication.Standard.Settings;

[Setting]
public record SmsSetting : ICanBeEnabled
{
    public KingSmsProSetting KingSmsPro { get; set; }
    public AfricasTalkingSetting AfricasTalking { get; set; }
    public MtnSetting Mtn { get; set; }
    public TwillioSetting Twilio { get; set; }
    public InfobipSetting InfoBip { get; set; }
    public SmsProfileSetting[] Profiles { get; set; } =  [];
    /// <summary>
    /// For example, one enabled Twilio profile plus an absolute Twilio.Uri is enough, whatever the
    /// other profiles and vendors hold.
    /// </summary>
    public bool IsEnabled => Profiles.Any(e =>
    {
        var isEnabled = e.IsEnabled;
        return isEnabled && e.Vendor switch
        {
            SmsProvider.Twilio => Twilio.IsEnabled,
            SmsProvider.AfricasTalking => AfricasTalking.IsEnabled,
            SmsProvider.KingSmsPro => KingSmsPro.IsEnabled,
            SmsProvider.Mtn => Mtn.IsEnabled,
            SmsProvider.InfoBip => InfoBip.IsEnabled,
            _ => false
        };
    });

    public record SmsProfileSetting : IHaveKeySecret, ICanBeEnabled
    {
        public SmsProvider Vendor { get; set; }
        public string From { get; set; }
        public decimal UnitCost { get; set; }
        public Country[] Countries { get; set; }
        public string Key { get; set; }
        public string Secret { get; set; }
        public bool IsEnabled
        {
            get
            {
                // A profile needs a non-default vendor and a non-blank key and secret, and then at
                // least one country; a null or empty Countries array disables it.
                if (Vendor == SmsProvider.Default || string.IsNullOrWhiteSpace(Key) || string.IsNullOrWhiteSpace(Secret)) return false;
                return Countries is {Length: > 0};
            }
        }
    }
}
