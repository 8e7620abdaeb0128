/*
 * Groups the data-protection key storage options (Azure, local and key vault) with an optional key
 * lifetime. The whole setting counts as enabled when any one of the three is enabled.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record DataProtectionSetting : ICanBeEnabled
{
	public TimeSpan?   NewKeyLifetime { get; set; }
	public AzureStorageSetting Azure    { get; set; } = new();
	public LocalStorageSetting Local    { get; set; } = new();
	public KeyVaultSetting     KeyVault { get; set; } = new();

	public bool IsEnabled => Azure.IsEnabled || Local.IsEnabled || KeyVault.IsEnabled;
} // DataProtectionSetting
