using Polly;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.IdentityModel.Tokens;

namespace galneTra.Platform.Standard.Constructs.Async;

/// <summary>
/// One instance-wide lock plus one lock per key. Numeric and Guid keys go through ToString, so int
/// 5 and long 5 share a lock.
/// </summary>
public class AsyncLock : IAsyncDisposable
{
    #region Methods - Public

    /// <summary>
    /// Returns a Lock that will block until the lock is released
    /// </summary>
    public async Task<Disposable> LockAsync(CancellationToken cancellationToken)
    {
        await _semaphore.WaitAsync(cancellationToken);
        // The action releases the lock when the result is disposed. A SemaphoreFullException from
        // an extra release is swallowed.
        return new Disposable(() =>
            {
                try
                {
                    _semaphore.Release();
                }
                catch (SemaphoreFullException ex)
                {
                    // Ignore.
                }
            }
            , CancellationToken.None);
    }

    public async Task<Disposable> LockAsync(string item, CancellationToken cancellationToken)
    {
        // A new semaphore is built on every call, even when the key exists; only the stored one is
        // awaited.
        var semaphore = _semaphoreDictionary.GetOrAdd(item, new SemaphoreSlim(1, 1));
        await semaphore.WaitAsync(cancellationToken);
        return new Disposable(() =>
        {
            try
            {
                semaphore.Release();
            }
            catch (SemaphoreFullException ex)
            {
                // Ignore.
            }
            finally
            {
                // Dropping idle keys stops the dictionary growing with every key ever locked.
                if (semaphore.CurrentCount == 1)
                    // No one holds it, so it's safe to remove from the dictionary.
                    _semaphoreDictionary.TryRemove(item, out _);
            }
        }
        , CancellationToken.None);
    }

    // Overloads to support any "primative" types that could be passed in

    public async Task<Disposable> LockAsync(long item, CancellationToken cancellationToken) => await LockAsync(item.ToString(), cancellationToken);
    public async Task<Disposable> LockAsync(Guid item, CancellationToken cancellationToken) => await LockAsync(item.ToString(), cancellationToken);
    public async Task<Disposable> LockAsync(int item, CancellationToken cancellationToken) => await LockAsync(item.ToString(), cancellationToken);

    #endregion

    #region  Disposable 

    public ValueTask DisposeAsync()
    {
        _semaphore.Dispose();

        foreach (var semaphore in _semaphoreDictionary.Values)
        {
            semaphore.Dispose();
        }
        _semaphoreDictionary.Clear();

        // After disposal, keyed locking dereferences null.
        _semaphoreDictionary = null;
        return ValueTask.CompletedTask;
    }

    #endregion

    #region Instance Data - Private

    private readonly SemaphoreSlim _semaphore = new(1, 1);
    private ConcurrentDictionary<string, SemaphoreSlim> _semaphoreDictionary = new();

    #endregion
}
