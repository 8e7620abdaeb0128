/*
 * Wires the maintenance feature into the host: one shared service plus its request middleware.
 */
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Maintenance;

[AppModule(null)]
public class MaintenanceModule : AppModule
{
    public override void ConfigureServices(IServiceCollection services)
    {
        // Singleton so the middleware and the controllers read and change the same read-only flag.
        services.AddSingleton<IMaintenanceService, MaintenanceService>();
    }

    public override void Configure(IApplicationBuilder app)
    {
        app.UseMiddleware<MaintenanceMiddleware>();
    }
}
