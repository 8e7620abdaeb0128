/*
 * Registration helpers: one adds BeaconServer as a hosted service, the other adds a transient
 * NetworkDiagnosticsService and a single shared BeaconClient.
 */
using Microsoft.Extensions.DependencyInjection;
using galneTra.App.Network.Discovery;
using galneTra.App.Network.Diagnostics;

namespace galneTra.App.Network;

public static class Extensions
{
    public static IServiceCollection AddServerBeacon(this IServiceCollection services)
    {
        return services.AddHostedService<BeaconServer>();
    }

    public static IServiceCollection AddServerProbe(this IServiceCollection services)
    {
        return services.AddTransient<NetworkDiagnosticsService>().AddSingleton<BeaconClient>();
    }
}
