/*
 * Setting-attributed record carrying one optional key for database encryption.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record EncryptionSetting
{
	public string? DbEncryptionKey { get; set; }
}
