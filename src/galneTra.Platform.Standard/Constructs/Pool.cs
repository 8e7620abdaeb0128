/*
 * Keeps a bounded set of async-disposable objects for reuse. Rent hands out an idle object or
 * builds a new one with the generator, and Return either puts it back or disposes it when the pool
 * is full, disposed or cancelled. A counter of rented objects and the queue of idle ones together
 * decide whether Rent may build a new object or must wait. Cancelling the constructor's token
 * disposes the pool; after that Rent throws and Return disposes whatever it is given.
 */

using Humanizer;

using Microsoft.Extensions.Logging;

using Polly;

using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs
{
    public class Pool<T> : IAsyncDisposable
        where T : IAsyncDisposable
    {
        public Pool(Func<T> generator, int capacity = int.MaxValue, ILogger<Pool<T>> logger = null, CancellationToken cancellation = default)
        {
            _generator = generator ?? throw new ArgumentNullException(nameof(generator));
            _capacity = capacity;
            _cancellation = cancellation;
            _logger = logger;
            _queue = new BlockingCollection<T>();

            if (_cancellation != default)
            {
                // With a non-default token the pool tears itself down once that token is
                // cancelled; with the default token it lives until DisposeAsync is called.
                _registration = _cancellation.Register(async () =>
                {
                    await DisposeAsync();
                });
            }
        }

        private readonly CancellationToken _cancellation;
        private CancellationTokenRegistration _registration;
        private readonly Func<T> _generator;
        private int _capacity;
        private ILogger<Pool<T>> _logger;
        private BlockingCollection<T> _queue;
        /// <summary>
        /// Counts objects handed out and not yet returned; Rent raises it only when it hands an
        /// object out, and Return lowers it in a finally block, whatever the outcome.
        /// </summary>
        private int _rented;

        public Pool<T> With(ILogger<Pool<T>> logger)
        {
            _logger = logger;

            return this;
        }

        /// <summary>
        /// Builds a fresh object. If the generator runs out of memory, it forces a collection and
        /// then waits for an idle object from the queue instead.
        /// </summary>
        private T Allocate()
        {
            try
            {
                _logger?.LogInformation($"{nameof(Allocate)} {_queue.Count} {_rented}");

                return _generator.Invoke();
            }
            catch (OutOfMemoryException e)
            {
                _logger?.LogWarning("Out of Memory: " + e.Message + " " + GC.GetTotalMemory(true).Bytes().Humanize());

                GC.Collect();
                GC.WaitForPendingFinalizers();

                return _queue.Take(_cancellation);
            }
        }

        public int Size()
        {
            return _queue?.Count ?? 0;
        }

        public int MaxSize()
        {
            return _capacity;
        }

        public void Resize(int maxInstances)
        {
            // Clamps the limit to at least one: Resize(0) or Resize(-3) gives 1, and Resize(8)
            // gives 8. Objects already rented or queued are kept.
            _capacity = maxInstances < 1 ? 1 : maxInstances;
        }

        public T Rent()
        {
            try
            {
                _cancellation.ThrowIfCancellationRequested();

                var queue = _queue;

                if (queue == null)
                {
                    throw new ObjectDisposedException("Pool is disposed");
                }

                _logger?.LogInformation($"Renting {queue.Count} {_rented}");

                var rented = Interlocked.Increment(ref _rented);

                // Takes from the queue when the limit is reached or an idle object exists. With
                // capacity 2, the first two calls build objects, and a third blocks in Take until
                // one is returned or the token is cancelled.
                try
                {
                    if (queue.TryTake(out var idle))
                    {
                        return idle;
                    }

                    if (rented > _capacity)
                    {
                        var result = queue.Take(_cancellation);

                        _logger?.LogInformation($"{nameof(Rent)} {queue.Count} {_rented}");

                        return result;
                    }

                    return Allocate();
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

                throw;
            }
        }

        public async Task Return(T entry)
        {
            try
            {
                // Disposes the entry instead of queueing it when the pool is cancelled or
                // disposed, when the entry is null, or when idle objects already fill the
                // capacity.
                var queue = _queue;

                if (_cancellation.IsCancellationRequested
                    || queue == null
                    || queue.Count >= _capacity
                    || entry == null
                )
                {
                    await Dispose(entry);

                    return;
                }

                // A MemoryStream that can no longer read or write has been closed and cannot be
                // reused.
                if (entry is System.IO.MemoryStream memoryStream)
                {
                    if (!memoryStream.CanWrite || !memoryStream.CanRead)
                    {
                        _logger?.LogWarning("Disposing closed MemoryStream");

                        await Dispose(entry);

                        return;
                    }
                }

                queue.Add(entry, _cancellation);

                _logger?.LogInformation($"{nameof(Return)} {queue.Count} {_rented}");
            }
            catch (Exception e)
            {
                _logger?.LogError(e, e.Message);

                await Dispose(entry);
            }
            finally
            {
                // The counter drops even when the entry was disposed, so a rejected return still
                // frees a slot for Rent.
                Interlocked.Decrement(ref _rented);
            }
        }

        private async Task Dispose(T entry)
        {
            if (entry != null)
            {
                await entry.DisposeAsync();
            }

            _logger?.LogInformation($"{nameof(Dispose)} {_queue?.Count} {_rented}");
        }

        /// <summary>
        /// Disposes only idle queued objects. Objects still rented are disposed later, when Return
        /// finds the queue gone.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            _logger?.LogInformation($"Dispose Pool");

            var queue = Interlocked.Exchange(ref _queue, null);

            if (queue == null)
            {
                return;
            }

            _registration.Dispose();

            queue.CompleteAdding();

            while (queue.TryTake(out var entry))
            {
                await entry.DisposeAsync();
            }

            queue.Dispose();

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
