/*
 * Holds the certificate and its password, plus flags that let a school set its own email or SMS
 * provider.
 */
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Portal.Models.Settings
{
    [Setting]
    public record PortalSetting
    {
        public X509Certificate2? Certificate { get; set; }
        public string? CertificatePassword { get; set; }
        public bool SchoolCanSetEmailProvider { get; set; }
        public bool SchoolCanSetSmsProvider { get; set; }
    }
}
