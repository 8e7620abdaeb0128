/*
 * Wraps synchronous delegates and tasks so that failures are logged through Loggy and then
 * rethrown, turned into default(T), or dropped silently. It also adds two task extensions for
 * timeouts and cancellation. The timed variants run the delegate on the thread pool under a
 * CancellationTokenSource set to a number of seconds, 180 unless another value is given. The
 * CatchAsync overload with callbacks reaches that limit through WithCancellation, while Do(Func,
 * int) waits on the token directly. When a limit trips, the running work keeps going; only the
 * caller stops waiting and receives default.
 */
namespace galneTra.UI.Desktop.Extensions;

using galneTra.Platform.WPF.Shared.Logging;

using System.Diagnostics;
using System.Runtime.CompilerServices;

[DebuggerStepThrough]
public static class Try
{
    private const int _defaultTimeout = 180;

    /// <summary>
    /// Awaits the task and, on failure, logs the exception and rethrows it with its original stack,
    /// so callers still see the exception.
    /// </summary>
    public static async Task<T> Do<T>(Task<T> task)
    {
        try
        {
            return await task;
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Task", task.GetType().Name), ("Type", typeof(T).Name));
            throw;
        }
    }

    /// <summary>
    /// Forwards to Do(Func, int), so the call blocks the caller for up to timeout seconds and
    /// yields default on failure or timeout.
    /// </summary>
    public static T Do<T>(this T type, Func<T> task, int timeout = _defaultTimeout)
    {
        return Do(task, timeout);
    }

    public static void Catch(Action task)
    {
        try
        {
            task();
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
        }
    }

    /// <summary>
    /// Returns default(T) on any exception, so null or zero can mean either a real result or a
    /// logged failure.
    /// </summary>
    public static T Catch<T>(Func<T> task)
    {
        try
        {
            return task();
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
            return default;
        }
    }


    public static async Task<T> Catch<T>(Task<T> task)
    {
        try
        {
            return await task;
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Task", task.GetType().Name), ("Type", typeof(T).Name));
            return default;
        }
    }

    /// <summary>
    /// The delegate runs synchronously on the calling thread before Task.FromResult wraps its
    /// value, so no work moves off that thread, and an exception from task() lands in the catch
    /// below.
    /// </summary>
    public static async Task<T> CatchAsync<T>(Func<T> task)
    {
        try
        {
            return await Task.FromResult(task()).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
            return default;
        }
    }

    public static async Task<T> CatchAsync<T>(Func<Task<T>> task)
    {
        try
        {
            return await task().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
            return default;
        }
    }

    public static void Catch(Action task, Action<Exception> onError)
    {
        try
        {
            Task.Run(task).ContinueWith(t =>
            {
                var ex = t.Exception.GetBaseException();
                Loggy.Log(ex, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
                onError(ex);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
            onError(e);
        }
    }

    public static async Task<T> CatchAsync<T>(Func<T> task, Action<T> onSuccess, Action<Exception> onError, int timeout = _defaultTimeout)
    {
        try
        {
            // Example: with the default of 180, the token fires three minutes after this line;
            // WithCancellation then throws OperationCanceledException, which is logged, passed to
            // onError and turned into default.
            using var cancelation = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            T result = default;
            // The pool thread writes result inside the lambda, and it is read only after the
            // await, which orders the write before the read.
            await Task.Run(() => result = task(), cancelation.Token)
            .WithCancellation(cancelation.Token).ConfigureAwait(false);
            return result;
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
            onError(e);
            return default;
        }
    }


    public static T Do<T>(Func<T> task, int timeout)
    {
        try
        {
            using var cancelation = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));

            T result = default;
            // Wait blocks the calling thread. If the token fires first, Wait throws
            // OperationCanceledException; a failure inside task arrives wrapped in
            // AggregateException. Both are caught below.
            Task.Run(() => result = task(), cancelation.Token)

            .Wait(cancelation.Token);
            return result;
        }
        catch (Exception e)
        {
            Loggy.Log(e, ("Method", task.Method.Name), ("Target", task.Target?.ToString()));
            return default;
        }
    }

    /// <summary>
    /// Swallows every exception without logging, unlike Catch.
    /// </summary>
    public static void Safe(Action task)
    {
        try
        {
            task();
        }
        catch (Exception)
        {
            // Ignore
        }
    }

    /// <summary>
    /// A faulted or cancelled task yields default(T) and nothing is logged.
    /// </summary>
    public static async Task<T> Safe<T>(Task<T> task)
    {
        try
        {
            return await task.ConfigureAwait(false);
        }
        catch (Exception)
        {
            return default;
        }
    }

    public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
    {
        var timeoutCancellationTokenSource = new CancellationTokenSource();

        // Whichever finishes first wins, the task itself or a delay of timeout. On a timeout the
        // original task keeps running, and its later outcome is not observed here.
        var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
        if (completedTask != task)
        {
            throw new TimeoutException("The operation has timed out.");
        }

        // Cancelling stops the pending delay, so its timer does not linger after the task has won.
        timeoutCancellationTokenSource.Cancel();
        return await task;  // Very important in order to propagate exceptions
    }

    public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
    {
        var cancellationCompletionSource = new TaskCompletionSource<bool>();

        using (cancellationToken.Register(() => cancellationCompletionSource.TrySetResult(true)))
        {
            // The registration completes the helper source when the token is cancelled,
            // immediately if it already is; leaving the using block unregisters it, so the
            // callback cannot outlive this call.
            if (task != await Task.WhenAny(task, cancellationCompletionSource.Task))
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        // Awaiting the finished task returns its result or rethrows its own exception rather than
        // an AggregateException.
        return await task;
    }
}
