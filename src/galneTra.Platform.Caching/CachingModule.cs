/*
 * Registers memory caches sized from available memory and, outside development, response
 * compression and response caching with their middleware.
 */
using System;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Settings = galneTra.Platform.Standard.Models.Settings;

namespace galneTra.Platform.Caching;

[AppModule(SkipOnDev = true)]
public class CachingModule : AppModule
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddDistributedMemoryCache().AddMemoryCache(e =>
        {
            var totalMemory = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
            var useableMemory = totalMemory / 2;
            // Half the available memory, clamped to 100 MB–5 GB: 16 GB gives 5 GB; 128 MB gives
            // 100 MB.
            e.SizeLimit = Math.Clamp(useableMemory, 100L * 1024 * 1024, 5L * 1024 * 1024 * 1024);
        });
        // Memory caches are registered even in development.
        if (Settings.SettingBase.IsDev) return;
        services.AddResponseCompression(o =>
            {
                o.EnableForHttps = true;
            }
        ).AddResponseCaching();
    }

    public override void Configure(IApplicationBuilder app)
    {
        if (Settings.SettingBase.IsDev) return;
        // Uses the services added in ConfigureServices, so both development checks must stay in
        // step.
        app.UseResponseCompression().UseResponseCaching();
    }
}
