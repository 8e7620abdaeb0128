/*
 * Registers the server services; ServerHost is a singleton that is also run as the hosted service,
 * so HostService and the host share one instance.
 */
using Microsoft.Extensions.DependencyInjection;

using galneTra.App.Network;

namespace galneTra.Academics.WPF.Shared.Server;

public static class Extensions
{
    public static IServiceCollection AddServer(this IServiceCollection services)
    {
        return services
            .AddServerProbe()
            .AddSingleton<ProcessLauncher>()
            .AddSingleton<ServerHost>()
            .AddSingleton<IHostService, HostService>()
            .AddHostedService(e => e.GetRequiredService<ServerHost>())
            ;
    }
}
