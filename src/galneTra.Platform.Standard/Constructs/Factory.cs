/*
 * Resolves services either straight from the given provider or from one child scope. That scope is
 * created on the first scoped request and reused for every later scoped call. Disposal tears down
 * the scope, if it was ever created, and then the provider passed in, so scoped instances live as
 * long as the factory does. The generic form fixes the service type and adds a deferred resolve.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs
{
    public class Factory(IServiceProvider serviceProvider) : IAsyncDisposable, IDisposable
    {
        /// <summary>
        /// Only the first NewScoped call creates the scope, so each factory owns at most one and
        /// two scoped requests for a scoped registration return the same instance.
        /// </summary>
        private readonly Lazy<IServiceScope>     _lazyScope       = new(serviceProvider.GetRequiredService<IServiceScopeFactory>().CreateScope);
        private readonly IServiceProvider _serviceProvider = serviceProvider;

        public T? NewOrDefault<T>()
        {
            // Any exception thrown during resolution, such as one from a failing constructor,
            // becomes default instead of propagating, and an unregistered type also yields
            // default.
            try
            {
                return _serviceProvider.GetService<T>();
            }
            catch
            {
                return default;
            }

        }

        public T New<T>()
        {
            return _serviceProvider.GetRequiredService<T>();
        }

        public T NewScoped<T>()
        {
            return _lazyScope.Value.ServiceProvider.GetRequiredService<T>();
        }

        public object NewScoped(Type type)
        {
            return _lazyScope.Value.ServiceProvider.GetRequiredService(type);
        }

        public async ValueTask DisposeAsync()
        {
            // Checking IsValueCreated keeps disposal from creating a scope just to dispose it.
            if (_lazyScope.IsValueCreated)
            {
                if (_lazyScope.Value is IAsyncDisposable asyncDisposable)
                    await asyncDisposable.DisposeAsync();
                if (_lazyScope.Value.ServiceProvider is IAsyncDisposable asyncDisposable2)
                    await asyncDisposable2.DisposeAsync();
                _lazyScope.Value.Dispose();
            }
            // The provider given to the constructor is disposed as well, after the scope.
            if (_serviceProvider is IAsyncDisposable asyncDisposable3)
                await asyncDisposable3.DisposeAsync();
            if (_serviceProvider is IDisposable disposable)
                disposable.Dispose();
        }

        public void Dispose()
        {
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    public class Factory<T>(IServiceProvider serviceProvider) : IFactory<T>, IAsyncDisposable, IDisposable
    {
        private readonly Lazy<IServiceScope> _lazyScope       = new(serviceProvider.GetRequiredService<IServiceScopeFactory>().CreateScope);
        private readonly IServiceProvider    _serviceProvider = serviceProvider;

        public T New()
        {
            return _serviceProvider.GetRequiredService<T>();
        }

        public T NewScoped()
        {
            return _lazyScope.Value.ServiceProvider.GetRequiredService<T>();
        }

        /// <summary>
        /// Resolution happens on the first read of Value and uses the root provider, not the scope.
        /// </summary>
        public Lazy<T> Lazy() => new(() => _serviceProvider.GetRequiredService<T>());

        public async ValueTask DisposeAsync()
        {
            if (_lazyScope.IsValueCreated)
            {
                if (_lazyScope.Value is IAsyncDisposable asyncDisposable)
                    await asyncDisposable.DisposeAsync();
                if (_lazyScope.Value.ServiceProvider is IAsyncDisposable asyncDisposable2)
                    await asyncDisposable2.DisposeAsync();
                _lazyScope.Value.Dispose();
            }
            if (_serviceProvider is IAsyncDisposable asyncDisposable3)
                await asyncDisposable3.DisposeAsync();
            if (_serviceProvider is IDisposable disposable)
                disposable.Dispose();
        }

        public void Dispose()
        {
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
