/*
 * Wraps delegates and tasks so that exceptions are logged through WpfLogger and then rethrown,
 * turned into a default return, or passed to a callback; Safe discards them without logging. Log
 * entries carry either the delegate's method and target or the task's type name and T. The timed
 * variants run the delegate on the thread pool and stop waiting after a number of seconds, 180 by
 * default. TimeoutAfter and WithCancellation race a task against a delay or a token.
 */
using galneTra.Academics.WPF.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using System.Diagnostics;

namespace galneTra.UI.Desktop.Shared.Extensions;

[DebuggerStepThrough]
public static class Try
{
    /// <summary>
    /// In seconds.
    /// </summary>
    private const Int32 _defaultTimeout = 180;

    public static async Task<T> Do<T>(Task<T> task)
    {
        try
        {
            return await task;
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                ("Task", task.GetType().Name),
                ("Type", typeof(T).Name));
            throw;
        }
    }

    /// <summary>
    /// The receiver value is ignored; only task and timeout are forwarded to Do(Func&lt;T&gt;,
    /// int).
    /// </summary>
    public static T Do<T>(this T type, Func<T> task, Int32 timeout = _defaultTimeout)
    {
        return Do<T>(task, timeout);
    }

    public static void Catch(Action task)
    {
        try
        {
            task.Invoke();
        }
        catch (Exception e)
        {
            WpfLogger.Log(e,
                (nameof(task.Method), task.Method.Name),
                (nameof(task.Target), task.Target?.ToString()));
        }
    }

    public static T? Catch<T>(Func<T> task)
    {
        try
        {
            return task.Invoke();
        }
        catch (Exception e)
        {
            WpfLogger.Log(e,
                ("Method", task.Method.Name),
                ("Target", task.Target?.ToString()));
            // A failure returns default, so callers cannot tell it apart from a call that really
            // returned null, 0 or false.
            return default;
        }
    }

    public static async Task<T?> Catch<T>(Task<T> task)
    {
        try
        {
            return await task;
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                ("Task", task.GetType().Name),
                ("Type", typeof(T).Name));
            return default;
        }
    }

    public static async Task<T?> CatchAsync<T>(Func<T> task)
    {
        try
        {
            // The delegate runs synchronously on the calling thread, and the await completes at
            // once.
            return await Task.FromResult(task.Invoke()).ConfigureAwait(false);
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                (nameof(task.Method), task.Method.Name),
                (nameof(task.Target), task.Target?.ToString()));
            return default;
        }
    }

    public static async Task<T?> CatchAsync<T>(Func<Task<T>> task)
    {
        try
        {
            return await task.Invoke().ConfigureAwait(false);
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                (nameof(task.Method), task.Method.Name),
                (nameof(task.Target), task.Target?.ToString()));
            return default;
        }
    }

    public static void Catch(Action task, Action<Exception> onError)
    {
        try
        {
            // Task.Run returns immediately, so this method does not wait for the work. The
            // continuation runs only when the task faults, and it calls onError on a pool thread.
            // The outer catch sees only errors raised while scheduling.
            Task.Run(task).ContinueWith(t =>
            {
                // GetBaseException unwraps the AggregateException and returns the exception the
                // delegate threw.
                var ex = t.Exception!.GetBaseException();
                WpfLogger.Log(ex,
                    (nameof(task.Method), task.Method.Name),
                    (nameof(task.Target), task.Target?.ToString()));
                onError(ex);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                (nameof(task.Method), task.Method.Name),
                (nameof(task.Target), task.Target?.ToString()));
            onError(ex);
        }
    }

    public static async Task<T?> CatchAsync<T>(Func<T> task, Action<T?> onSuccess, Action<Exception> onError, int timeout = _defaultTimeout)
    {
        try
        {
            using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            T? result = default;

            // The delegate never receives the token, so after the timeout the await throws
            // OperationCanceledException while the delegate keeps running; result is filled
            // through the closure.
            await Task.Run(() => result = task.Invoke(), cancellation.Token).WithCancellation(cancellation.Token).ConfigureAwait(false);

            return result;
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                (nameof(task.Method), task.Method.Name),
                (nameof(task.Target), task.Target?.ToString()));
            onError(ex);
            return default;
        }
    }

    public static T? Do<T>(Func<T> task, Int32 timeout)
    {
        try
        {
            using var cancellation = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
            var       response     = Task.Run(task, cancellation.Token);

            // Blocks the caller. On timeout, default is returned without logging; a faulted task
            // makes Wait throw AggregateException, which is logged.
            if(!response.Wait(TimeSpan.FromSeconds(timeout)))
                return default;

            // The source's timer can fire between Wait and this line; that throws, is logged, and
            // returns default.
            cancellation.Token.ThrowIfCancellationRequested();
            return response.Result;
        }
        catch(Exception ex)
        {
            WpfLogger.Log(ex,
                (nameof(task.Method), task.Method.Name),
                (nameof(task.Target), task.Target?.ToString()));
            return default;
        }
    }

    public static void Safe(Action task)
    {
        try
        {
            task();
        }
        catch(Exception)
        {
        }
    }

    public static async Task<T?> Safe<T>(Task<T> task)
    {
        try
        {
            return await task.ConfigureAwait(false);
        }
        catch(Exception)
        {
            return default;
        }
    }

    public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
    {
        var timeoutCancellationTokenSource = new CancellationTokenSource();

        // WhenAny does not throw for a faulted task. If the delay wins, the original task keeps
        // running after the TimeoutException.
        var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
        if(completedTask != task)
            throw new TimeoutException("The operation has timed out.");

        // Cancelling stops the pending delay once the task has won the race.
        timeoutCancellationTokenSource.Cancel();
        return await task; //Very important in order to propagate exceptions
    }

    public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
    {
        var cancellationCompletionSource = new TaskCompletionSource<bool>();

        // If the token is already cancelled, Register runs the callback at once. Disposing the
        // registration unhooks the callback before the result is read.
        using(var cancellationRegistration = cancellationToken.Register(() => cancellationCompletionSource.TrySetResult(true)))
        {
            var completedTask = await Task.WhenAny(task, cancellationCompletionSource.Task);
            if(task != completedTask)
                throw new OperationCanceledException(cancellationToken);
        }

        // Awaiting the task rethrows its own exception rather than an AggregateException.
        return await task;
    }
}
