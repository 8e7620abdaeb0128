/*
 * Waits until ApplicationStarted fires, then for an optional extra delay; returns at once if
 * already started, and swallows any exception, such as cancellation when stopping comes first.
 */
using Microsoft.Extensions.Hosting;

namespace galneTra.Platform.Standard.Extensions;

public static class AppHostExtensions
{
    public static async Task WaitStartup(
        this IHostLifetime hostLifetime,
        IHostApplicationLifetime applicationLifetime,
        TimeSpan? afterStartupDelay = null)
    {
        try
        {
            if (applicationLifetime.ApplicationStarted.IsCancellationRequested)
            {
                return;
            }

            await Task.Yield();

            // Stopping before start cancels this task; asynchronous continuations keep the rest
            // from running inside the token callback.
            var started = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            using (applicationLifetime.ApplicationStarted.Register(() => started.TrySetResult()))
            using (applicationLifetime.ApplicationStopping.Register(() => started.TrySetCanceled()))
            {
                await started.Task;
            }

            await Task.Delay(afterStartupDelay ?? TimeSpan.Zero, applicationLifetime.ApplicationStopping);
        }
        catch
        {
            // ignore
        }
    }
}
