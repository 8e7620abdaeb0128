/*
 * Async mutual exclusion, either through one instance-wide lock or through a separate lock per
 * string key. Each LockAsync awaits a SemaphoreSlim of count one and returns a Disposable whose
 * action releases it, so the caller holds the lock until it disposes that result. Keyed semaphores
 * are created on demand and counted in _keyUsers, and a key's entry is dropped once no caller
 * holds or waits for it.
 */
using Polly;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.IdentityModel.Tokens;

namespace galneTra.Platform.Standard.Constructs.Async;

public class AsyncLock : IAsyncDisposable
{
    #region Methods - Public

    /// <summary>
    /// Returns a Lock that will block until the lock is released
    /// </summary>
    public async Task<Disposable> LockAsync(CancellationToken cancellationToken)
    {
        await _semaphore.WaitAsync(cancellationToken);
        return new Disposable(() =>
            {
                try
                {
                    // A release beyond the count of one throws SemaphoreFullException, which is
                    // swallowed so that a repeated release does no harm.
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
        SemaphoreSlim semaphore;
        // The lookup and the user count happen under the lock that ReleaseKeyUser also takes, so a
        // semaphore cannot be removed between being fetched and being counted.
        lock (_keyUsers)
        {
            semaphore = _semaphoreDictionary.GetOrAdd(item, new SemaphoreSlim(1, 1));
            _keyUsers[item] = _keyUsers.TryGetValue(item, out var users) ? users + 1 : 1;
        }
        try
        {
            await semaphore.WaitAsync(cancellationToken);
        }
        catch
        {
            // A cancelled or failed wait never acquired the semaphore, so only the user count is
            // taken back.
            ReleaseKeyUser(item);
            throw;
        }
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
                ReleaseKeyUser(item);
            }
        }
        , CancellationToken.None);
    }

    // Overloads to support any "primative" types that could be passed in

    public async Task<Disposable> LockAsync(long item, CancellationToken cancellationToken) => await LockAsync(item.ToString(), cancellationToken);
    public async Task<Disposable> LockAsync(Guid item, CancellationToken cancellationToken) => await LockAsync(item.ToString(), cancellationToken);
    /// <summary>
    /// An int and a long with the same value give the same string, so they contend for one lock.
    /// </summary>
    public async Task<Disposable> LockAsync(int item, CancellationToken cancellationToken) => await LockAsync(item.ToString(), cancellationToken);

    private void ReleaseKeyUser(string item)
    {
        lock (_keyUsers)
        {
            if (!_keyUsers.TryGetValue(item, out var users))
                return;
            // Example: two callers on one key give a count of 2, the first release drops it to 1,
            // and the second removes the key and its semaphore.
            if (users > 1)
            {
                _keyUsers[item] = users - 1;
                return;
            }
            _keyUsers.Remove(item);
            // No one holds or waits for it, so it's safe to remove from the dictionary.
            _semaphoreDictionary?.TryRemove(item, out _);
        }
    }

    #endregion

    #region  Disposable 

    /// <summary>
    /// Disposes the semaphores and nulls the dictionary; ReleaseKeyUser tolerates that null through
    /// its null-conditional call.
    /// </summary>
    public ValueTask DisposeAsync()
    {
        _semaphore.Dispose();
        if (_semaphoreDictionary == null)
            return ValueTask.CompletedTask;

        foreach (var semaphore in _semaphoreDictionary.Values)
        {
            semaphore.Dispose();
        }
        _semaphoreDictionary.Clear();

        _semaphoreDictionary = null;
        return ValueTask.CompletedTask;
    }

    #endregion

    #region Instance Data - Private

    private readonly SemaphoreSlim _semaphore = new(1, 1);
    private ConcurrentDictionary<string, SemaphoreSlim> _semaphoreDictionary = new();
    private readonly Dictionary<string, int> _keyUsers = new();

    #endregion
}
