/*
 * Serves services from a private provider built by configureServices and falls back to a scope
 * created from the given factory. Disposing releases the scope, then the private provider.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs.Types
{
    public readonly struct ScopedProvider : IServiceProvider, IAsyncDisposable
    {
        private readonly AsyncServiceScope _innerProvider;
        private readonly ServiceProvider _scopedServices;

        public ScopedProvider(IServiceScopeFactory scopeFactory, Action<IServiceCollection> configureServices)
        {
            _innerProvider = scopeFactory.CreateAsyncScope();
            var services = new ServiceCollection();
            configureServices(services);
            _scopedServices = services.BuildServiceProvider();
        }

        public object GetService(Type serviceType)
        {
            // Only a default-initialized struct leaves _scopedServices null, so this throws for
            // default(ScopedProvider).
            if (_scopedServices == null)
                throw new ObjectDisposedException(nameof(ScopedProvider), "Cannot access a disposed ScopedProvider");
            // Registrations from configureServices win over the scope's for the same type.
            return _scopedServices.GetService(serviceType) ?? _innerProvider.ServiceProvider.GetService(serviceType);
        }

        public async ValueTask DisposeAsync()
        {
            await _innerProvider.DisposeAsync();
            if (_scopedServices != null)
                await _scopedServices.DisposeAsync();
        }
    }
}
