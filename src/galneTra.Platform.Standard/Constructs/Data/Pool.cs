using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Humanizer;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Standard.Constructs.Data;

/// <summary>
/// Hands out reusable instances. New ones come from the generator until the number rented reaches
/// capacity, then renters wait for a returned one.
/// </summary>
public class Pool<T> : IAsyncDisposable
{
    #region Instance Data - Public

    #endregion

    #region Instance Data - Protected

    #endregion

    #region Instance Data - Private
    private readonly CancellationToken _cancellation;
    private readonly Func<T> _generator;
    private readonly Action<T>? _resetter;
    private readonly Action<T>? _disposer;
    private int _capacity;
    private ILogger<Pool<T>>? _logger;
    private BlockingCollection<T>? _queue;
    private int _rented;
    private CancellationTokenRegistration _registration;

    #endregion

    #region Constructors

    public Pool(Func<T> generator, Action<T>? resetter = null, Action<T>? disposer = null, int capacity = int.MaxValue,
        ILogger<Pool<T>>? logger = null, CancellationToken cancellation = default)
    {
        // Not Null Validation
        _generator = generator ?? throw new ArgumentNullException(nameof(generator));

        // Parameterized 
        _resetter = resetter;
        _disposer = disposer;
        _capacity = capacity;
        _cancellation = cancellation;
        _logger = logger;

        // Created with no bound. The capacity limit is applied in Return, not by the collection.
        _queue = [];

        // Only a real token disposes the pool on cancel. With the default token, the pool lives
        // until DisposeAsync is called.
        if (_cancellation != default)
        {
            _registration = _cancellation.Register(async () =>
                {
                    await DisposeAsync();
                }
            );
        }
    }

    #endregion

    #region Disposal

    #endregion

    #region Frameworks

    #endregion

    #region Events & Delegates

    #endregion

    #region Methods - Public

    /// <summary>
    /// Allocates a new object, sometimes asynchronously
    /// </summary>
    /// <returns>newly created instance</returns>
    private async Task<T> AllocateAsync()
    {
        try
        {
            _logger?.LogInformation($"{nameof(AllocateAsync)} {_queue!.Count} {_rented}");
            return _generator();
        }

        catch (OutOfMemoryException e)
        {
            // GC.GetTotalMemory(true) forces a collection before the size is read and humanized.
            _logger?.LogWarning("Out of Memory: " + e.Message + " " + GC.GetTotalMemory(true).Bytes().Humanize());

            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Instead of allocating again, this waits for another renter to return an item, or for
            // the token to cancel.
            return await Task.Run(() => _queue!.Take(_cancellation), _cancellation);
        }
    }

    public async Task<T> RentAsync()
    {
        try
        {
            // Check for cancellation
            _cancellation.ThrowIfCancellationRequested();

            if (_queue is null)
                throw new ObjectDisposedException("Pool is disposed");

            var queue = _queue;
            _logger?.LogInformation($"Renting {queue.Count} {_rented}");

            // Counts outstanding items. Every Return call decrements it, and a failed rent takes
            // its count back.
            var rented = Interlocked.Increment(ref _rented);
            try
            {
                // Idle items are always reused before new ones are generated.
                if (queue.TryTake(out var idle))
                    return idle;

                // We will wait if we are over capacity
                if (rented > _capacity)
                {
                    // Take blocks on a pool thread so the caller awaits rather than blocks.
                    var result = await Task.Run(() => queue.Take(_cancellation), _cancellation);
                    _logger?.LogInformation($"{nameof(RentAsync)} {queue.Count} {_rented}");

                    return result;
                }

                // Create on the fly as necessary
                return await AllocateAsync();
            }
            catch
            {
                Interlocked.Decrement(ref _rented);
                throw;
            }
        }
        catch (Exception e)
        {
            _logger?.LogError(e, e.Message);
            // Every failure, including cancellation and disposal, is logged and yields default
            // (null for reference types), so callers must check the result.
            return default;
        }
    }

    /// <summary>
    /// Callers cannot await this. All exceptions are caught inside and the entry is disposed.
    /// </summary>
    public async void Return(T entry)
    {
        try
        {
            // If this pool is shutting down, or the queue is full, dispose of this instance
            if (_cancellation.IsCancellationRequested || _queue is null || _queue.Count >= _capacity || entry is null)
            {
                await Dispose(entry);
                return;
            }

            // If this is a memory stream, check if it is open for writing - some playback mechanism might close the stream
            // In case we received a closed stream, just dispose of the instance
            if (entry is MemoryStream ms)
                if (ms is { CanWrite: false } or { CanRead: false })
                {
                    _logger?.LogWarning("Disposing closed MemoryStream");
                    await Dispose(entry);
                    return;
                }

            // Reset runs before Add, so a later renter never sees the previous state.
            _resetter?.Invoke(entry);
            _queue.Add(entry, _cancellation);

            _logger?.LogInformation($"{nameof(Return)} {_queue.Count} {_rented}");
        }
        catch (Exception e)
        {
            _logger?.LogError(e, e.Message);
            try
            {
                await Dispose(entry);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, ex.Message);
            }
        }
        finally
        {
            // Runs on every path, dispose paths included, so each Return balances one Rent.
            Interlocked.Decrement(ref _rented);
        }
    }

    /// <summary>
    /// Some Weird Shit, however logging objects... are not available at construction time
    /// This returns ourselves as a one line fix
    /// </summary>
    public Pool<T> With(ILogger<Pool<T>> logger)
    {
        _logger = logger;
        return this;
    }

    /// <summary>
    /// Number of items
    /// </summary>
    public int Size()
    {
        return _queue?.Count ?? 0;
    }

    /// <summary>
    /// Number total number of allowed items
    /// </summary>
    public int MaxSize()
    {
        return _capacity;
    }

    /// <summary>
    /// Sets how many objects should be pooled
    /// </summary>
    public void Resize(int maxInstances)
    {
        // Values below 1 clamp to 1, e.g. Resize(0) or Resize(-5) gives 1. Idle items above the
        // new limit stay queued; returns are disposed while the queue holds capacity or more.
        _capacity = maxInstances < 1 ? 1 : maxInstances;
    }

    /// <summary>
    /// Dispose an entry, sometimes asynchronously
    /// </summary>
    private async Task Dispose(T entry)
    {
        if (entry is null) return;

        // A supplied disposer replaces the IAsyncDisposable/IDisposable handling entirely.
        if (_disposer != null)
        {
            _disposer(entry);
        }
        else
        {
            if (entry is IAsyncDisposable asyncDisposable)
                await asyncDisposable.DisposeAsync();
            else if (entry is IDisposable disposable) disposable.Dispose();
        }

        _logger?.LogInformation($"{nameof(Dispose)} {_queue?.Count} {_rented}");
    }

    public async ValueTask DisposeAsync()
    {
        _logger?.LogInformation($"Dispose Pool");

        // A second call returns here because the queue is nulled below.
        if (_queue is null) return;

        _registration.Dispose();

        // Enumerating leaves items in place. Items still rented are disposed later by Return,
        // since the queue is then null.
        foreach (var item in _queue) await Dispose(item);

        _queue?.CompleteAdding();
        _queue?.Dispose();
        _queue = null;

        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
    #endregion
}
