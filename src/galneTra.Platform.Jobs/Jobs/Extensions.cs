/*
 * Chains follow-on jobs onto an earlier job: each Then overload awaits the earlier
 * Task<JobContext>, passes it through InvokeTask, and enqueues its work on the same queue using an
 * options callback that links back to the earlier job's id. InvokeTask builds the caller's options
 * once. It rejects cron settings before awaiting, then returns either an error context with no
 * queue or the earlier context plus that callback. If a link fails, the context it returns has no
 * queue, so no later link in the chain enqueues anything.
 */
using System.Linq.Expressions;

using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Jobs.Jobs;

public static class Extensions
{
    /// <summary>
    /// Schedules an existing task by its id after the awaited job. The options passed to Enqueue
    /// are the callback from InvokeTask, not the caller's delegate.
    /// </summary>
    public static async Task<JobContext> Then(this Task<JobContext> previousTask, long taskId, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        // When InvokeTask returned an error context, its Queue is null, so Enqueue is skipped and
        // the same context is wrapped in a completed task and returned unchanged.
        return await (result?.Queue?.Enqueue(taskId: taskId, options: action) ?? Task.FromResult(result));
    }

    /// <summary>
    /// This overload and the ones below differ only in the task shape passed to the matching
    /// Enqueue overload. The await, check and fallback steps are the same in each.
    /// </summary>
    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Expression<Action> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<ActionState, Expression<Action>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(exp: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<CancellationToken, Expression<Action>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<CancellationToken, ActionState, Expression<Action>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Expression<Func<Task>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Expression<Func<ActionState, Task>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<CancellationToken, Expression<Func<Task>>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<CancellationToken, ActionState, Expression<Func<Task>>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    /// <summary>
    /// TService is only forwarded to Enqueue, which receives the factory that builds the task
    /// expression.
    /// </summary>
    public static async Task<JobContext> Then<TService>(this Task<JobContext> previousTask, Func<TService, CancellationToken, Expression<Func<Task>>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then<TService>(this Task<JobContext> previousTask, Func<TService, CancellationToken, ActionState, Expression<Func<Task>>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<IServiceProvider, CancellationToken, Expression<Func<Task>>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    public static async Task<JobContext> Then(this Task<JobContext> previousTask, Func<IServiceProvider, CancellationToken, ActionState, Expression<Func<Task>>> task, Action<JobOptions> options = null)
    {
        var (result, action) = await InvokeTask(previousTask: previousTask, options: options);
        return await (result?.Queue?.Enqueue(task: task, options: action) ?? Task.FromResult(result));
    }

    /// <summary>
    /// Returns a pair. Either the pair is an error context with a null callback, or it is the
    /// awaited context with a callback that copies the caller's settings and sets the link to it.
    /// </summary>
    private static async Task<(JobContext Job, Action<JobOptions> Options)> InvokeTask(Task<JobContext> previousTask, Action<JobOptions> options)
    {
        // The caller's delegate runs exactly once here, on a fresh JobOptions. The returned
        // callback later copies values from this instance rather than calling the delegate again.
        var taskOptions = new JobOptions();
        options?.Invoke(taskOptions);

        // This check runs before previousTask is awaited. When a continuation sets a cron
        // expression, the method returns an error context straight away, without waiting for the
        // earlier job.
        if (!taskOptions.CronExpression.IsEmpty())
        {
            return (new JobContext(queue: null, options: taskOptions, error: new ArgumentException($"Can not enqueue {taskOptions.Name} because Cron expression is not supported for a continuation task.")), null);
        }

        // Any exception from the earlier task propagates from here to the caller of Then.
        var taskResult = await previousTask;

        // This covers both a null context and a context whose job was never given an id. For
        // example, an earlier error context with a null Id produces a new error naming this
        // continuation.
        if (taskResult?.Id is null)
        {
            return (new JobContext(queue: null, options: taskOptions, error: new ArgumentException($"Can not enqueue {taskOptions.Name} because the previous task is not created.")), null);
        }

        // Captures taskResult and taskOptions, so the callback keeps working after this method has
        // returned.
        return (taskResult, nextOptions =>
        {
            // This line makes the new job a continuation of the awaited one.
            nextOptions.PreviousJobId = taskResult.Id;

            // Copies each setting from the caller's options. The cron value copied here is always
            // empty, because a non-empty value returned an error earlier.
            nextOptions
                .Named(name: taskOptions.Name)
                .WithNumber(number: taskOptions.Number)
                .WithDescription(description: taskOptions.Description)
                .WithCron(cronExpression: taskOptions.CronExpression)
                .WithDelay(delay: taskOptions.Delay)
                .WithTimeout(timeout: taskOptions.Timeout)
                .StartOn(startOn: taskOptions.StartOnValue)
                .EndsOn(endsOn: taskOptions.EndsOnValue)
                .WithPriority(priority: taskOptions.Priority)
                .MaxRetries(retryCount: taskOptions.RetryCount)
                .WithTags(tags: taskOptions.Tags.ToArray());
        });
    }
}
