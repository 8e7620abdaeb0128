using galneTra.Platform.Configs;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Modularity;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform;

/// <summary>
/// The platform's permission space (EntityKind.PlatformModule, for root and platform scoped permissions) and
/// the in-memory cache that BaseAPI, the membership service and the HTTP caching handler take from DI in every
/// environment (CachingModule, which sizes it, is skipped in development), and IFactory&lt;T&gt; for any service T.
/// Its root-scoped entities (accounts, and the backup policy that also guards maintenance) are granted to the root
/// organization's administrator.
/// </summary>
[AppModule(DependsOn = [typeof(SettingsModule)])]
public class PlatformModule() : AppModule<PlatformModule>(builder => builder
    .Add<Account>(PermissionScope.Root)
    .Add<BackupPolicy>(PermissionScope.Root))
{
    public override void ConfigureServices(IServiceCollection services)
    {
        services.AddMemoryCache()
                .AddTransient(typeof(IFactory<>), typeof(Factory<>));
    }
}
