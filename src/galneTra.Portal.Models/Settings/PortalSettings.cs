/*
 * Groups the portal, MailChimp and billing sections under one settings record; each starts as a
 * new instance, so none is null on construction.
 */
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Portal.Models.Settings
{
    [Setting("")]
    public record PortalSettings : global::galneTra.Platform.Standard.Models.Settings.Settings
    {
        public PortalSetting Portal { get; set; } = new PortalSetting();
        public MailChimpSetting MailChimp { get; set; } = new MailChimpSetting();
        public BillingSetting Billing { get; set; } = new BillingSetting();
    }
}
