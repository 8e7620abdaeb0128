/*
 * Holds the CMS-wide settings, which are a certificate with its password and two flags that let
 * schools choose their own email or SMS provider. Both flags are off by default.
 */
using galneTra.Platform.Models.Settings.Definition;
using System.Security.Cryptography.X509Certificates;

namespace galneTra.Cms.Models.Settings
{

	[Setting]
	public record CmsSetting
	{
		public X509Certificate2 Certificate { get; set; } = null!;
		public string CertificatePassword { get; set; } = null!;
		/// <summary>
		/// Defines whether school can set their email provider.
		/// </summary>
		public bool SchoolCanSetEmailProvider { get; set; } = false;
		/// <summary>
		/// Defines whether school can set their sms provider.
		/// </summary>
		public bool SchoolCanSetSmsProvider { get; set; } = false;
	}
}
