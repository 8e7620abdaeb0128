/*
 * Extends the platform settings with CMS, MailChimp and billing sections. The constructor runs the
 * base constructor first and then creates each section, so none of them starts out null.
 */
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Settings.Definition;

namespace galneTra.Cms.Models.Settings
{
	[Setting("")]
	public record CmsSettings : galneTra.Platform.Models.Settings.Settings
	{
		public CmsSettings() : base()
		{
			Cms = new CmsSetting();
			MailChimp = new MailChimpSetting();
			Billing = new BillingSetting();
		}
		public CmsSetting Cms { get; set; }
		public MailChimpSetting MailChimp { get; set; }
		public BillingSetting Billing { get; set; }
	}
}
