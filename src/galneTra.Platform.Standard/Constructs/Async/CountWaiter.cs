/*
 * Awaitable counter: callers raise and lower a count, and awaiting the instance or calling
 * WaitAsync spins on a pool thread until the count reaches zero or the stored token is cancelled.
 * Every wait swallows its exceptions, so cancellation or a timeout simply ends the wait without
 * saying which happened.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Constructs.Async;

// Used to wait until a counted set of asynchronous operations has completed.
[DebuggerDisplay("Count = {_count}")]
public class CountWaiter : IDisposable
{
    #region Methods - Private

    private async Task WaitAsync()
    {
        try
        {
            // Task.Run moves the spinning off the caller's thread, and a token that is already
            // cancelled throws, which the catch absorbs.
            await Task.Run(() =>
            {
                SpinWait.SpinUntil(() => _count == 0 || _cancellationToken.IsCancellationRequested);
            }, _cancellationToken);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Returns after the timeout even if the count is still nonzero, so check IsCompleted
    /// afterwards.
    /// </summary>
    public async Task WaitAsync(int millisecondsTimeout)
    {
        try
        {
            await Task.Run(() => SpinWait.SpinUntil(() => _count == 0 || _cancellationToken.IsCancellationRequested, millisecondsTimeout), _cancellationToken);
        }
        catch
        {
            // ignored
        }
    }

    public async Task WaitAsync(TimeSpan timeout)
    {
        try
        {
            await Task.Run(() => SpinWait.SpinUntil(() => _count == 0 || _cancellationToken.IsCancellationRequested, timeout), _cancellationToken);
        }
        catch
        {
            // ignored
        }
    }

    public async Task WaitAsync(CancellationToken token)
    {
        try
        {
            // The token is kept in the field, so it also governs later parameterless waits on this
            // instance.
            _cancellationToken = token;
            await Task.Run(() =>
            {
                SpinWait.SpinUntil(() => _count == 0 || _cancellationToken.IsCancellationRequested);
            }, _cancellationToken);
        }
        catch
        {
            // ignored
        }
    }

    #endregion

    #region Instance Data - Private

    private uint _count;
    private CancellationToken _cancellationToken = CancellationToken.None;

    #endregion

    #region Constructors

    public CountWaiter(int count = 0)
    {
        // A negative count wraps through the uint cast, for example -1 becomes 4294967295.
        _count = (uint)count;
    }

    public CountWaiter(CancellationToken cancellationToken)
    {
        _cancellationToken = cancellationToken;
    }

    #endregion

    #region Properties

    public bool IsCompleted => _count == 0;

    #endregion

    #region Methods - Public

    public void Increment() => Interlocked.Increment(ref _count);
    /// <summary>
    /// Decrementing at zero wraps to uint.MaxValue instead of going negative.
    /// </summary>
    public void Decrement() => Interlocked.Decrement(ref _count);

    public TaskAwaiter GetAwaiter()
    {
        return WaitAsync().GetAwaiter();
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// Zeroing the count lets every pending wait finish.
    /// </summary>
    public void Dispose()
    {
        _count = 0;
    }

    #endregion
}
