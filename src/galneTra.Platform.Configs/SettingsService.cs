/*
 * Reloads every configuration source, then creates an instance of each type registered under
 * "Settings" and binds it to the section its SettingAttribute names.
 */
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings.Definition;
using Microsoft.Extensions.Configuration;
using System.Linq;
using System.Reflection;


namespace galneTra.Platform.Configs
{
	public class SettingsService(Factory factory, IConfiguration configuration)
	{
		public void Reload()
		{
			((IConfigurationRoot)configuration).Reload();
			var settings = TypesRegistry.GetTypes("Settings").Select(settingType => factory.New(settingType));
			foreach (var setting in settings)
				configuration.GetSection(
					setting.GetType().GetCustomAttribute<SettingAttribute>()?.ConfigSection ?? string.Empty
				).Bind(setting);
		}
	}//class
}//namespace
