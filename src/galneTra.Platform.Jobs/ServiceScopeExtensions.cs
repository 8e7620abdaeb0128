using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Standard.Extensions.DependencyInjection;

/// <summary>
/// A service scope with a few services of its own (for a background task, the IAccount it runs as): a
/// service is taken from those first, then from a regular scope of the application's container.
/// </summary>
public static class ServiceScopeExtensions
{
    public static ServiceScope CreateAsyncScope(this IServiceScopeFactory serviceScopeFactory, Action<IServiceCollection> services)
    {
        ServiceCollection collection = [];
        services(collection);
        return new ServiceScope(serviceScopeFactory.CreateAsyncScope(), collection.BuildServiceProvider());
    }

    public sealed class ServiceScope(AsyncServiceScope scope, ServiceProvider own) : IServiceScope, IServiceProvider, IAsyncDisposable
    {
        public IServiceProvider ServiceProvider => this;

        public object? GetService(Type serviceType) => own.GetService(serviceType) ?? scope.ServiceProvider.GetService(serviceType);

        public async ValueTask DisposeAsync()
        {
            await own.DisposeAsync();
            await scope.DisposeAsync();
        }

        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
