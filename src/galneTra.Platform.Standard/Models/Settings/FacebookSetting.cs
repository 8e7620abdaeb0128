/*
 * Optional key and secret pair, declared through the Setting attribute with AuthSetting as its
 * parent type.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting(
	parentType: typeof(AuthSetting))]
public record FacebookSetting
{
	public string? Key { get; set; }

	public string? Secret { get; set; }
}
