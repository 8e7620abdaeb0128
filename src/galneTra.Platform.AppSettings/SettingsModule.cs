/*
 * Registers the settings services: a scoped SettingsService, ISetting<> served by SettingOf<>, and
 * all attributed setting types. The activation callback changes behaviour only in development.
 * There, activating Settings turns on full IdentityModel diagnostic output, and activating
 * JobsSetting shortens the job pull interval to 5 seconds and the timeout to 1 minute.
 */
using System;
using galneTra.Data.Store;
using galneTra.Platform.Modulus;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.AppSettings;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Modulus;
using Microsoft.Extensions.DependencyInjection;
using System;
using Microsoft.IdentityModel.Logging;
using galneTra.Platform.Standard.Models.Definition.Entities;

[AppModule(-4)]
public class SettingsModule : AppModule
{
    public override void ConfigureServices(IServiceCollection services)
    {

        services
        .AddScoped<SettingsService>()
        .AddSingleton(typeof(ISetting<>), typeof(SettingOf<>))
        .MapSettings((provider, setting) =>
        {
            if (setting is Settings args)
            {
                if (SettingBase.IsDev)
                {
                    IdentityModelEventSource.ShowPII = true;
                    IdentityModelEventSource.LogCompleteSecurityArtifact = true;
                    IdentityModelEventSource.HeaderWritten = true;
                }
            }

            if (setting is JobsSetting jobs)
            {
                // Resolving Settings here forces its own activation callback to run first, if it
                // has not already.
                var settings = provider.GetRequiredService<Settings>();
                jobs.PullInterval = SettingBase.IsDev ? TimeSpan.FromSeconds(5) : jobs.PullInterval;
                jobs.Timeout = SettingBase.IsDev ? TimeSpan.FromMinutes(1) : jobs.Timeout;
            }
        });
    }
}
