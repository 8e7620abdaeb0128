using galneTra.Platform.Configs;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Telemetry;

/// <summary>
/// Telemetry for the server: the ITelemetry client (events, metrics and exceptions through the
/// System.Diagnostics meter and the logger) and the handler that turns exceptions into problem details.
/// </summary>
[AppModule(DependsOn = [typeof(SettingsModule)])]
public class TelemetryModule : AppModule
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddSingleton<ITelemetry, OpenTelemetryTelemetry>()
            .AddExceptionHandler<DefaultExceptionHandler>()
            .AddProblemDetails();
    }

    public override void Configure(IApplicationBuilder app)
    {
        app.UseExceptionHandler();
    }
}
