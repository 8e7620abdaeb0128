/*
 * Registers the API module for Lang at the Api load order and allows more than one instance. After
 * the base API registrations, it adds the server beacon to the service collection.
 */
using galneTra.Platform.API.Modules;
using galneTra.Platform.Beacon;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Modulus;
using galneTra.Platform.Models.Settings;

namespace galneTra.App.Modules;

/// <summary>Represents a module for managing API modules via dependency injection.</summary>
[AppModule(
    loadOrder:             (int)LoadOrder.Api,
    enforceSingleInstance: false
)]
public class ApiModule : ApiModuleBase<Lang>
{
    public ApiModule(Settings settings, ILogger<ApiModule> logger) : base(settings, logger)
    {}

    /// <summary>Use this method to register all types requiring dependency injection.</summary>
    /// <param name="services">The type registry.</param>
    public override void ConfigureServices(IServiceCollection services)
    {
        // The base registrations run first, so the beacon is added alongside them.
        base.ConfigureServices(services);

        services.AddServerBeacon();
    }
}
