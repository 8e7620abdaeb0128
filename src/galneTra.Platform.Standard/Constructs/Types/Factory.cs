/*
 * Resolves services from a given provider, either straight from it or from one scope that is
 * created on the first scoped request and reused by every later one. The non-generic class serves
 * any type; the generic one is bound to one type and, as a Lazy<T>, resolves it once on first
 * Value. Disposal releases that scope if it was ever made, then the provider itself when it is
 * disposable, so the factory takes ownership of the provider handed to it.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs.Types
{
    public class Factory : IAsyncDisposable, IDisposable
    {
        private readonly Lazy<IServiceScope> _lazyScope;
        private readonly IServiceProvider _serviceProvider;

        public Factory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            // GetRequiredService for the scope factory runs now, so construction throws when
            // IServiceScopeFactory is missing. Only CreateScope is deferred, and Lazy's default
            // thread-safe mode creates the scope once.
            _lazyScope = new Lazy<IServiceScope>(
                serviceProvider
                    .GetRequiredService<IServiceScopeFactory>()
                    .CreateScope);
        }

        /// <summary>
        /// Any resolution exception is swallowed and default is returned, the same result as for an
        /// unregistered type.
        /// </summary>
        public T? NewOrDefault<T>()
        {
            try
            {
                return _serviceProvider.GetService<T>();
            }
            catch (Exception)
            {
                return default;
            }
        }

        /// <summary>
        /// Returns a new scope on each call that the factory does not track, so the caller must
        /// dispose it.
        /// </summary>
        public IServiceScope CreateScope()
        {
            return _serviceProvider
                .GetRequiredService<IServiceScopeFactory>()
                .CreateScope();
        }

        public T New<T>()
        {
            return _serviceProvider.GetRequiredService<T>();
        }

        public object New(Type type)
        {
            return _serviceProvider.GetRequiredService(type);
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
            if (_lazyScope.IsValueCreated)
            {
                if (_lazyScope.Value is IAsyncDisposable asyncDisposable)
                    await asyncDisposable.DisposeAsync();
                if (_lazyScope.Value.ServiceProvider is IAsyncDisposable dataprovierAsyncDisposable)
                    await dataprovierAsyncDisposable.DisposeAsync();
                _lazyScope.Value.Dispose();
            }
            if (_serviceProvider is IAsyncDisposable disposable)
                await disposable.DisposeAsync();
            if (_serviceProvider is IDisposable dsp)
                dsp.Dispose();
        }

        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    public class Factory<T> : Lazy<T>, IFactory<T>, IAsyncDisposable, IDisposable
    {
        private readonly Lazy<IServiceScope> _lazyScope;
        private readonly IServiceProvider _serviceProvider;

        public Factory(IServiceProvider serviceProvider) : base(() => serviceProvider.GetRequiredService<T>())
        {
            _serviceProvider = serviceProvider;
            _lazyScope = new Lazy<IServiceScope>(serviceProvider.GetRequiredService<IServiceScopeFactory>().CreateScope);
        }

        /// <summary>
        /// Resolves again on each call, so whether the instance is new depends on the registered
        /// lifetime.
        /// </summary>
        public T New()
        {
            return _serviceProvider.GetRequiredService<T>();
        }

        public T NewScoped()
        {
            return _lazyScope.Value.ServiceProvider.GetRequiredService<T>();
        }

        /// <summary>
        /// Each call returns a separate Lazy that resolves T from the root provider on its first
        /// Value.
        /// </summary>
        public Lazy<T> Lazy() => new Lazy<T>(() => _serviceProvider.GetRequiredService<T>());

        public async ValueTask DisposeAsync()
        {
            if (_lazyScope.IsValueCreated)
            {
                if (_lazyScope.Value is IAsyncDisposable asyncDisposable)
                    await asyncDisposable.DisposeAsync();
                if (_lazyScope.Value.ServiceProvider is IAsyncDisposable dataprovierAsyncDisposable)
                    await dataprovierAsyncDisposable.DisposeAsync();
                _lazyScope.Value.Dispose();
            }
            if (_serviceProvider is IAsyncDisposable disposable)
                await disposable.DisposeAsync();
            if (_serviceProvider is IDisposable dsp)
                dsp.Dispose();
        }

        public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
