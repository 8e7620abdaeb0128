/*
 * Infobip email settings under EmailingSetting that add an endpoint Uri to the inherited fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting(
	parentType: typeof(EmailingSetting))]
public record InfobipSetting : EmailSettingBase
{
	/// <summary>
	/// Stricter than the base: Uri and Secret must both pass NotEmpty.
	/// </summary>
	public override bool IsEnabled => Uri.NotEmpty() && Secret.NotEmpty();

	public Uri? Uri { get; set; }
}
