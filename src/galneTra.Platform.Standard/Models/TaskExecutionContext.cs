/*
 * Runs an async body over each item of a sync or async source with bounded concurrency; the work
 * starts when the context itself is awaited. Producers take one limiter lease per item and push
 * the item with its lease into a blocking collection. Consumers run the body through the
 * resilience policy, count a success or failure, then release the lease and call the completion
 * callback. The configuration methods replace the limiter, policy or token source, so they belong
 * before the await. Afterwards the counters, Error and Cancelled report the outcome.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.RateLimiting;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Extensions;
using Polly;
using Polly.Retry;
using Polly.Timeout;
using Polly.Wrap;

namespace galneTra.Platform.Standard.Models;

/// <summary>
/// A context for executing asynchronous tasks with support for cancellation, timeout, and error handling.
/// </summary>
/// <typeparam name="T">The type of the items to be processed.</typeparam>
public class TaskExecutionContext<T>
{
    private readonly IAsyncEnumerable<T>? _asyncSource;
    private readonly Func<T, Task> _body;
    /// <summary>
    /// Holds failures from bodies and from the run itself; Error dequeues one per read.
    /// </summary>
    private readonly ConcurrentQueue<Exception> _exceptions = new();
    private readonly IEnumerable<T>? _source;
    private Action<T>? _onTaskCompleted;
    private RateLimiter _rateLimiter;
    private AsyncPolicyWrap _resiliencePolicy;
    private CancellationTokenSource _tokenSource = new();
    private int _totalCompleted;
    private int _totalFailed;

    internal TaskExecutionContext()
    {
        // The default wrap of two no-op policies runs each body once, with no timeout or retry,
        // until WithTimeout replaces it.
        _resiliencePolicy = Policy.WrapAsync(Policy.NoOpAsync(), Policy.NoOpAsync());
        // Allows one item in flight per processor, and at least one. The unbounded queue makes
        // acquire requests wait rather than be rejected.
        _rateLimiter = new ConcurrencyLimiter(new ConcurrencyLimiterOptions
        {
            PermitLimit = Math.Max(1, Environment.ProcessorCount),
            QueueLimit = int.MaxValue
        });
    }

    internal TaskExecutionContext(IEnumerable<T> source, Func<T, Task> body) : this()
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(body);

        _source = source;
        _body = body;
        
    }

    internal TaskExecutionContext(IAsyncEnumerable<T> asyncSource, Func<T, Task> body) : this()
    {
        ArgumentNullException.ThrowIfNull(asyncSource);
        ArgumentNullException.ThrowIfNull(body);

        _asyncSource = asyncSource;
        _body = body;
    }

    private async Task<TaskExecutionContext<T>> RunAsync()
    {
        // Entries carry the lease that holds one permit until that item's body has finished.
        var blockingCollection = new BlockingCollection<(T Item, RateLimitLease Lease)>();
        // The token is read once here, so WithCancellation after the await has begun does not
        // affect this run.
        var token = _tokenSource.Token;

        // Consumers take items through GetConsumingEnumerable, which blocks until an item arrives
        // and ends only after CompleteAdding. Each body starts as soon as its item is taken, and
        // Task.Run keeps the blocking loop off the caller's thread.
        try
        {
           // Start the producer and consumer tasks
            await Task.WhenAll(
                ProduceAsync(),
                Task.Run(() => Task.WhenAll(blockingCollection.GetConsumingEnumerable().Select(async arg =>
                {
                    try
                    {
                        // Under WithTimeout's wrap, retry is outermost, so each attempt gets its
                        // own timeout.
                        await _resiliencePolicy.ExecuteAsync(() => _body(arg.Item));

                        Interlocked.Increment(ref _totalCompleted);
                    }
                    catch (Exception) when (token.IsCancellationRequested)
                    {
                        // Once cancellation is requested, failures are counted but not recorded,
                        // so Stop adds nothing to Error.
                        Interlocked.Increment(ref _totalFailed);
                    }
                    catch (Exception ex)
                    {
                        Interlocked.Increment(ref _totalFailed);
                        _exceptions.Enqueue(ex);
                    }
                    finally
                    {
                        // The lease is released even when the body fails, freeing a permit for the
                        // producer. The callback then runs for successes and failures alike.
                        arg.Lease.Dispose();
                        _onTaskCompleted?.Invoke(arg.Item);
                    }
                })))
            );
        }
        catch (Exception ex)
        {
            // Failures outside the bodies, such as cancellation during AcquireAsync or Add, are
            // recorded here. The await then completes with the context instead of throwing.
            _exceptions.Enqueue(ex);
        }

        return this;

        // Feed both sources into the collection, then close it for the consumers
        async Task ProduceAsync()
        {
            try
            {
                // Each public constructor sets exactly one source, so the other producer returns
                // at once.
                await Task.WhenAll(ProduceFromSourceAsync(), ProduceFromAsyncSourceAsync());
            }
            finally
            {
                // Completing in finally lets the consumer loop end even if a producer throws or is
                // cancelled; otherwise it would block forever.
                blockingCollection.CompleteAdding();
            }
        }

        async Task ProduceFromAsyncSourceAsync()
        {
            if (_asyncSource == null) return;

            await using var enumerator = _asyncSource.GetAsyncEnumerator(token);
            do
            {
                // With the default limiter, a permit is taken before the next item is pulled. That
                // caps the items in flight and paces reading to finished bodies.
                var lease = await _rateLimiter.AcquireAsync(1, token);
                // A lease taken when the sequence ends is disposed, so that permit is
                // returned.
                if (!lease.IsAcquired || !await enumerator.MoveNextAsync())
                {
                    lease.Dispose();
                    break;
                }

                blockingCollection.Add((enumerator.Current, lease), token);
            } while (!token.IsCancellationRequested);
        }

        async Task ProduceFromSourceAsync()
        {
            if (_source == null) return;

            using var enumerator = _source.GetEnumerator();
            do
            {
                var lease = await _rateLimiter.AcquireAsync(1, token);
                if (!lease.IsAcquired || !enumerator.MoveNext())
                {
                    lease.Dispose();
                    return;
                }

                blockingCollection.Add((enumerator.Current, lease), token);
            } while (!token.IsCancellationRequested);
        }
    }

    public TaskAwaiter<TaskExecutionContext<T>> GetAwaiter()
    {
        // Each await starts a new run over the same sources, adding to the same counters and
        // exception queue.
        return RunAsync().GetAwaiter();
    }

    // Configure the maximum number of concurrent tasks
    public TaskExecutionContext<T> WithMaxThreadCount(int? maxThreadCount)
    {
        // The current limiter is disposed, including one supplied through With. A null count gives
        // ProcessorCount, and zero or a negative count gives 1 permit.
        _rateLimiter?.Dispose();
        _rateLimiter = new ConcurrencyLimiter(new ConcurrencyLimiterOptions
        {
            PermitLimit = Math.Max(1, maxThreadCount ?? Environment.ProcessorCount),
            QueueLimit = int.MaxValue
        });

        return this;
    }

    // Provide a custom rate limiter
    public TaskExecutionContext<T> With(RateLimiter rateLimiter)
    {
        ArgumentNullException.ThrowIfNull(rateLimiter);

        // The context takes ownership: this limiter is disposed if later replaced by With or
        // WithMaxThreadCount.
        _rateLimiter?.Dispose();
        _rateLimiter = rateLimiter;

        return this;
    }

    // Attach a callback for when a task finishes
    public TaskExecutionContext<T> OnTaskCompleted(Action<T> onTaskCompleted)
    {
        // Only one callback is kept; a later call replaces the earlier one.
        _onTaskCompleted = onTaskCompleted;

        return this;
    }

    // Enable cancellation
    public TaskExecutionContext<T> WithCancellation(CancellationToken token)
    {
        // The linked source cancels when the given token does or when Stop is called. Disposing
        // the old source drops any cancellation it already held.
        _tokenSource.Dispose();
        _tokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);

        return this;
    }

    // Operation timeout and maximum retry attempts on transient errors
    public TaskExecutionContext<T> WithTimeout(TimeSpan timeout, int retryCount)
    {
        // Only exceptions accepted by IsTransitional are retried, after waits of 2^attempt
        // seconds: retryCount 3 waits 2, 4 and then 8 seconds. The pessimistic timeout stops
        // waiting on a body even if the body keeps running.
        _resiliencePolicy = Policy.WrapAsync(
            Policy
                .Handle<Exception>(e => e.IsTransitional())
                .WaitAndRetryAsync(retryCount, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))),
            Policy.TimeoutAsync(timeout, TimeoutStrategy.Pessimistic)
        );

        return this;
    }

    // Cancel all active or queued tasks without causing an unhandled exception
    public void Stop()
    {
        // Stops producers and suppresses failure recording. Bodies get no token, so running bodies
        // and items already queued still run to completion.
        _tokenSource.Cancel();
    }

    /// <summary>
    /// Each read removes one exception, oldest first, and gives null once all have been read.
    /// </summary>
    public Exception? Error => _exceptions.TryDequeue(out var ex) ? ex : null;
    /// <summary>
    /// True after Stop, or after a token linked through WithCancellation is cancelled.
    /// </summary>
    public bool Cancelled => _tokenSource.IsCancellationRequested;

    // Track the number of completed and failed tasks
    public int TotalCompleted => _totalCompleted;
    public int TotalFailed => _totalFailed;
}
