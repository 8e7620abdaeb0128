using galneTra.Platform.Configs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Modularity;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform;

/// <summary>
/// The platform's permission space (EntityKind.PlatformModule, for root and platform scoped permissions) and
/// the in-memory cache that BaseAPI, the membership service and the HTTP caching handler take from DI in every
/// environment (CachingModule, which sizes it, is skipped in development), and IFactory&lt;T&gt; for any service T.
/// </summary>
[AppModule(DependsOn = [typeof(SettingsModule)])]
public class PlatformModule : AppModule<PlatformModule>
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddMemoryCache()
                .AddTransient(typeof(IFactory<>), typeof(Factory<>));
    }
}
