/*
 * Builds a host, opens a dependency injection scope on its root services, and installs a wrapper
 * as ConsoleApp.ServiceProvider before returning a new console app builder. The wrapper answers
 * plain and keyed service requests from the scoped provider. It also owns the host, the root
 * provider and the scope, and disposes them when the wrapper is disposed.
 */
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace ConsoleAppFramework;

internal static class ConsoleAppHostBuilderExtensions
{
    internal static ConsoleApp.ConsoleAppBuilder ToConsoleAppBuilder(this IHostBuilder hostBuilder)
    {
        var host = hostBuilder.Build();
        var serviceServiceProvider = host.Services;

        // Services are resolved through this scope, so each scoped registration yields one
        // instance shared for the lifetime of the wrapper.
        var scope = serviceServiceProvider.CreateScope();
        var serviceProvider = scope.ServiceProvider;

        // disposable container.
        ConsoleApp.ServiceProvider = new CompositeDisposableServiceProvider(host, serviceServiceProvider, scope, serviceProvider);

        return ConsoleApp.Create();
    }

    /// <summary>
    /// Same steps as the IHostBuilder overload, starting from a HostApplicationBuilder.
    /// </summary>
    internal static ConsoleApp.ConsoleAppBuilder ToConsoleAppBuilder(this HostApplicationBuilder hostBuilder)
    {
        var host = hostBuilder.Build();
        var serviceServiceProvider = host.Services;

        var scope = serviceServiceProvider.CreateScope();
        var serviceProvider = scope.ServiceProvider;

        // disposable container.
        ConsoleApp.ServiceProvider = new CompositeDisposableServiceProvider(host, serviceServiceProvider, scope, serviceProvider);

        return ConsoleApp.Create();
    }

    class CompositeDisposableServiceProvider(
        IDisposable host,
        IServiceProvider serviceServiceProvider,
        IDisposable scope,
        IServiceProvider serviceProvider) : IServiceProvider, IKeyedServiceProvider, IAsyncDisposable, IDisposable
    {
        public object? GetService(Type serviceType)
        {
            return serviceProvider.GetService(serviceType);
        }

        public object? GetKeyedService(Type serviceType, object? serviceKey)
        {
            // The cast throws InvalidCastException if the scoped provider does not support keyed
            // services.
            return ((IKeyedServiceProvider)serviceProvider).GetKeyedService(serviceType, serviceKey);
        }

        public object GetRequiredKeyedService(Type serviceType, object? serviceKey)
        {
            return ((IKeyedServiceProvider)serviceProvider).GetRequiredKeyedService(serviceType, serviceKey);
        }

        /// <summary>
        /// Disposes from innermost to outermost: the scoped provider, then the scope, then the root
        /// provider, and the host last.
        /// </summary>
        public void Dispose()
        {
            (serviceProvider as IDisposable)?.Dispose();
            scope.Dispose();
            (serviceServiceProvider as IDisposable)?.Dispose();
            host.Dispose();
        }

        public async ValueTask DisposeAsync()
        {
            // Same innermost-to-outermost order as Dispose, with each step awaited before the next
            // starts.
            await DisposeAsyncCore(serviceProvider);
            await DisposeAsyncCore(scope);
            await DisposeAsyncCore(serviceServiceProvider);
            await DisposeAsyncCore(host);
        }

        /// <summary>
        /// Prefers DisposeAsync and falls back to Dispose; a resource that implements neither
        /// interface is left untouched.
        /// </summary>
        internal static async ValueTask DisposeAsyncCore<T>(T resource)
        {
            if (resource is IAsyncDisposable asyncDisposable)
            {
                await asyncDisposable.DisposeAsync();
            }
            else if (resource is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
