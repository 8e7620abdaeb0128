using galneTra.Platform.Configs;
using galneTra.Platform.Standard.Modularity;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Geo;

/// <summary>
/// Registers GeoService (the caller's country and city, and the list of countries) for the account service.
/// </summary>
[AppModule(DependsOn = [typeof(SettingsModule)])]
public class GeoModule : AppModule
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddHttpContextAccessor();
        services.AddHttpClient<GeoService>();
    }
}
