/*
 * Registers the settings services and a callback that adjusts settings as they are mapped, opening
 * identity-model diagnostics and shortening job timings in development.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;

using JobsSetting = galneTra.Platform.Standard.Models.Settings.JobsSetting;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Modularity;
using Microsoft.Extensions.Logging;
using Metalface.AspNetCore.ServerTiming;
using galneTra.Platform.Standard.Constructs.Assembly;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Builder;
using Microsoft.IdentityModel.Logging;
using System.Text.Json;
using galneTra.Platform.Standard.Models.Definition.Entities;


namespace galneTra.Platform.Configs
{
	[ObjectRef<Settings>]
	public class SettingsModule : AppModule
	{
		public override void ConfigureServices(IServiceCollection services)
		{
			services
			.AddScoped<SettingsService>()
			.AddSingleton(typeof(ISetting<>), typeof(SettingOf<>))
			.MapSettings((provider, setting) =>
			{
				if (setting is Settings)
				{
					if (SettingBase.IsDev)
					{
						// These flags are static and process-wide, so they affect all
						// IdentityModel logging, including complete security artifacts.
						IdentityModelEventSource.ShowPII = true;
						IdentityModelEventSource.HeaderWritten = true;
						IdentityModelEventSource.LogCompleteSecurityArtifact = true;
					}
					return;
				}
				if(setting is JobsSetting jobsSetting)
				{
					// The result is discarded; this only forces Settings to be resolved and throws
					// if it is unregistered.
					provider.GetRequiredService<Settings>();
					if (SettingBase.IsDev)
					{
						// In development, jobs are pulled every 5 seconds and time out after 1
						// minute.
						jobsSetting.PullInterval = TimeSpan.FromSeconds(5);
						jobsSetting.Timeout = TimeSpan.FromMinutes(1);
					}
				}
			})
			;
		}//ConfigureServices

	}//class
}//namespace
