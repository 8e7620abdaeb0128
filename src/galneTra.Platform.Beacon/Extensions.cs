/*
 * Registers the beacon pieces. The server is a hosted service that the host starts and stops with
 * the app, and the client is a plain singleton whose Start its user must call.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Concurrent;

namespace galneTra.Platform.Beacon
{
    public static class Extensions
    {       
        public static IServiceCollection AddServerBeacon(this IServiceCollection services)
        {
            return services.AddHostedService<BeaconServer>();
        }

        public static IServiceCollection AddServerProbe(this IServiceCollection services)
        {
            return services.AddSingleton<BeaconClient>();
        }        
    }
}
