/*
 * Refreshes configuration on demand and pushes the new values into the setting singletons that
 * were already handed out.
 */
using System.Reflection;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Models.Settings.Definition;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.AppSettings;

/// <summary>
/// This object was needed to reload settings selectively
/// </summary>
/// <param name="factory"></param>
/// <param name="configuration"></param>
public class SettingsService(
    Factory factory,
    IConfiguration configuration
)
{
    readonly IConfiguration _configuration = configuration;
    readonly SettingsList _settingsList = factory.New<SettingsList>();
    public void Reload()
    {
        ((IConfigurationRoot)_configuration).Reload();
        foreach (var setting in _settingsList)
            _configuration.GetSection(setting.GetType().GetCustomAttribute<SettingAttribute>()?.ConfigSection ?? string.Empty).Bind(setting);
    }
}
