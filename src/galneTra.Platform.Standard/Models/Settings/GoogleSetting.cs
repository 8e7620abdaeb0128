using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting(
	parentType: typeof(AuthSetting))]
public record GoogleSetting
{
	public string? Key { get; set; }

	public string? Secret { get; set; }

	/// <summary>
	/// Separate secret for reCAPTCHA, apart from the sign-in key and secret.
	/// </summary>
	public string? RecaptchaSecret { get; set; }

	/// <summary>
	/// Where the sign-in token's signing keys are fetched; unset, Google's own address (a stand-in on this machine
	/// otherwise).
	/// </summary>
	public string? CertificatesUrl { get; set; }
}
