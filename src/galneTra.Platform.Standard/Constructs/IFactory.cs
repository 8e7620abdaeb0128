/*
 * Creates T objects directly, lazily or scoped, and is disposable both synchronously and
 * asynchronously.
 */
using System;

namespace galneTra.Platform.Standard.Constructs
{
    public interface IFactory<T>
        : IAsyncDisposable
        , IDisposable
    {
        T New();
        Lazy<T> Lazy();
        T NewScoped();
    }
}
