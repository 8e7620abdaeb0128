/*
 * Implements ISetting<TSetting> for any class type. It prefers a singleton registered in the
 * container and otherwise binds a fresh instance from the configuration.
 */
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.AppSettings;

/// <summary>
/// Resolves a setting from the service provider, falling back to
/// binding it from the configuration
/// </summary>
/// <remarks>
/// This is useful because to emphasize the design between domain and infrastructure.
/// It allows domains to define required libraries without causing a circular or
/// inverted dependency between both layers.
/// </remarks>
/// <param name="serviceProvider"></param>
internal class SettingOf<TSetting>(
	IServiceProvider serviceProvider
) : ISetting<TSetting>
where TSetting : class
{
	/// <summary>
	/// The delegate runs on every read of Value and keeps no cache. When no registration exists,
	/// each read creates and binds a new instance.
	/// </summary>
	readonly Func<TSetting> _lazySettings = () => (
		serviceProvider.GetService<TSetting>() ??
		serviceProvider.GetService<IConfiguration>()!.GetSetting<TSetting>()
	);
	public TSetting Value => _lazySettings();
}
