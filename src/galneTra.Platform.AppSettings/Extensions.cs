/*
 * Provides the extension methods that tie settings to configuration. GetSetting binds a fresh
 * instance of a settings type on demand. AddDbConfiguration adds the database source, built from
 * the configuration gathered so far. MapSettings finds every exported type marked with
 * SettingAttribute and registers it as a lazily bound singleton. Each activated instance is
 * recorded in a shared SettingsList that SettingsService later rebinds on reload.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Metalface.AspNetCore.ServerTiming;
using System.Diagnostics;
using System.Reflection;
using System.Runtime;
using System.Runtime.Loader;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Standard;
using System.Text.Json;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Data.Standard;
using galneTra.Data.Store;
using galneTra.Platform.Modulus;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Entities;
using galneTra.Platform.Models.Display;
using galneTra.Platform.Models.Economat;
using galneTra.Security.Authorization;
using Microsoft.IdentityModel.Logging;
using galneTra.Platform.Models.Setup.Enums;

namespace galneTra.Platform.AppSettings;

public static class Extensions
{
	/// <summary>
	/// Returns the setting along with its sub settings
	/// such that any value specified in a section will
	/// override the parent settings.
	/// </summary>
	/// <typeparam name="TSetting"></typeparam>
	/// <param name="configuration"></param>
	/// <returns></returns>
	public static TSetting GetSetting<TSetting>(this IConfiguration configuration)
	{
		try
		{
			ArgumentNullException.ThrowIfNull(configuration, nameof(configuration));

			// The type needs a public parameterless constructor, because Activator creates it
			// before binding.
			var setting = Activator.CreateInstance<TSetting>();
			var configSection = typeof(TSetting)
									.GetCustomAttribute<SettingAttribute>()
									?.ConfigSection;

			// When the attribute gives no section, the whole configuration root binds onto the
			// instance. Otherwise only the named section is bound, so a section "Jobs" maps
			// "Jobs:Timeout" onto the Timeout property.
			if (configSection.IsEmpty())
				configuration.Bind(setting);
			else
				configuration.GetSection(configSection!)
							.Bind(setting);
			return setting;
		}
		catch
		{
			// This pauses an attached debugger, then rethrows the original exception unchanged.
			Debugger.Break();
			throw;
		}
	}

	/// <summary>
	/// It is importantto furthen enrich the configuration from the 
	/// database with enviromental variables before using it anywhere
	/// in this application.
	/// </summary>
	/// <param name="builder"></param>
	/// <returns></returns>
	public static IConfigurationBuilder AddDbConfiguration<TDb>(this IConfigurationBuilder builder)
	where TDb : DataContext
	{
		try
		{
			// builder.Build() produces an interim configuration from the sources added so far,
			// which the source uses to set up its data context. Sources added after this one
			// override database values for the same keys.
			builder.Add(new DbConfigurationSource<TDb>(builder.Build()));
		}
		catch (Exception ex)
		{
			Console.Error.WriteLine(ex);
		}
		// For any reason if the database is simply non existent 
		// such as in during development for migrations the app 
		// is designed to not break, as Settings are too essential to application execution
		return builder;
	}


	/// <summary>
	/// Maps all settings with the SettingAttribute
	/// </summary>
	/// <param name="services">The services to map the settings into</param>
	/// <param name="onSettingActivated">
	/// when activated, settings may require some specific 
	/// post-action to extend their functionality</param>
	/// <returns></returns>
	public static IServiceCollection MapSettings(
		this IServiceCollection services,
		Action<IServiceProvider, object>? onSettingActivated = null)
	{

		// One list instance is shared by every setting factory below and by the container, so
		// reloads can reach each bound instance.
		SettingsList settingsList = [];
		services.AddSingleton(settingsList);
		// The handler is subscribed only while the loop runs. It therefore also catches assemblies
		// that get loaded as a side effect of scanning the ones already present.
		AppDomain.CurrentDomain.AssemblyLoad += Handle;

		foreach (var assembly in AssemblyLoadContext.Default.Assemblies.ToList())
			Handle(null, new AssemblyLoadEventArgs(assembly));


		void Handle(object? e, AssemblyLoadEventArgs args)
		{
			var settingTypes = args
								.LoadedAssembly
								.GetExportedTypes()
								.Where(e => e
											.GetCustomAttributes(typeof(SettingAttribute), false)
											.Any());


			foreach (var settingType in settingTypes)
			{
				var configSection = settingType
									.GetCustomAttribute<SettingAttribute>()
									?.ConfigSection;

				// This runs on first resolution of the setting type. It binds from the container's
				// configuration, records the instance in the shared list, then invokes the
				// caller's callback with the provider and the instance.
				object Configure(IServiceProvider provider)
				{
					var configuration = provider.GetRequiredService<IConfiguration>();
					var setting = Activator.CreateInstance(settingType);

					if (configSection.IsEmpty())
						configuration?.Bind(setting);
					else
						configuration?.GetSection(configSection!)
									.Bind(setting);

					settingsList.Add(setting);

					onSettingActivated?.Invoke(provider, setting);

					return setting!;
				}

				services.AddSingleton(settingType, Configure);

				// Base and grandparent types resolve to the same singleton. For A : B : C,
				// requesting B or C returns the A instance. If two setting types share a base, the
				// container returns the one registered last.
				var baseType = settingType.BaseType;
				if (baseType != default && baseType.FullName != typeof(object).FullName)
				{
					services.AddSingleton(baseType, provider => provider.GetRequiredService(settingType));
					var baseBaseType = baseType.BaseType;
					if (baseBaseType != default && baseBaseType.FullName != typeof(object).FullName)
						services.AddSingleton(baseBaseType, provider => provider.GetRequiredService(settingType));
				}
			}


		}


		AppDomain.CurrentDomain.AssemblyLoad -= Handle;

		return services;

	}

}
