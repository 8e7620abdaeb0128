/*
 * Groups Azure and local storage settings, each created up front so neither property starts null.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record FilesSetting : ICanBeEnabled
{
	public AzureStorageSetting Azure { get; set; } = new AzureStorageSetting();

	public LocalStorageSetting Local { get; set; } = new LocalStorageSetting();

	/// <summary>
	/// File storage counts as enabled when either backend reports enabled; Azure is checked first
	/// and short-circuits.
	/// </summary>
	public bool IsEnabled => Azure.IsEnabled || Local.IsEnabled;
}
