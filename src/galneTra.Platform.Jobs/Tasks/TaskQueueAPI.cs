/*
 * Acts as a thin ITaskQueue facade over a shared TaskQueue. Each Enqueue overload passes the
 * caller's work item through unchanged and swaps the caller's options callback for one built by
 * MakeOptions. That wrapped callback stamps the id of the account given at construction before any
 * caller settings are applied, so every task queued here records an owner. TaskRunner later reads
 * that AccountId and registers a TaskAccount as the IAccount of the task's own service scope. This
 * is how the identity of whoever enqueued the work reaches its background execution.
 */
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Security;

namespace galneTra.Platform.Jobs.Tasks;

/// <summary>
/// Represents a task queue API implementation that allows enqueueing tasks with optional specific callbacks.
/// </summary>
/// <param name="taskQueue">The <see cref="TaskQueue"/> instance used for task management and enqueueing.</param>
/// <param name="account">The account associated with the task queue API, used for task attribution and security.</param>
internal class TaskQueueAPI(TaskQueue taskQueue, IAccount? account = null) : ITaskQueue
{
#region Private Methods

    /// <summary>
    /// Creates the default task options with account information.
    /// </summary>
    /// <param name="options">An optional callback that configures additional task options.</param>
    private Action<TaskOptions> MakeOptions(Action<TaskOptions>? options)
    {
        // Returns a new delegate and runs nothing yet. TaskQueue decides when to invoke it, and
        // the captured account's authentication state and id are read only at that moment, not
        // when MakeOptions is called. A single account instance therefore serves every task queued
        // through this facade.
        return e =>
        {
            // Only an authenticated account contributes its id; a null account, or one whose
            // IsAuthenticated is false, yields 0. For example, an account with Id 42 that is not
            // authenticated still produces AccountId 0, which the runner then turns into a
            // TaskAccount for id 0.
            e.AccountId = account is { IsAuthenticated: true } ? account.Id : 0;
            // The caller's callback runs after the stamp, so any AccountId it sets overrides the
            // one derived above. When no callback was given, only the account id is applied and
            // every other option keeps its default.
            options?.Invoke(e);
        };
    }

#endregion
#region ITaskQueue Members

    /// <inheritdoc cref="ITaskQueue.Enqueue(Action,Action{TaskOptions}?)"/>
    public TaskContext Enqueue(Action action, Action<TaskOptions>? options = null)
        => taskQueue.Enqueue(action, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService}(Action{TService},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService>(Action<TService> action, Action<TaskOptions>? options = null) where TService : notnull
        => taskQueue.Enqueue(action, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue(Func{CancellationToken,Action},Action{TaskOptions}?)"/>
    public TaskContext Enqueue(Func<CancellationToken, Action> action, Action<TaskOptions>? options = null)
        => taskQueue.Enqueue(action, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService}(Func{TService,Action},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService>(Func<TService, Action> action, Action<TaskOptions>? options = null) where TService : notnull
        => taskQueue.Enqueue(action, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService}(Func{TService,CancellationToken,Action},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService>(Func<TService, CancellationToken, Action> action, Action<TaskOptions>? options = null) where TService : notnull
        => taskQueue.Enqueue(action, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue(Task,Action{TaskOptions}?)"/>
    public TaskContext Enqueue(Task task, Action<TaskOptions>? options = null)
        => taskQueue.Enqueue(task, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue(Func{CancellationToken,Task},Action{TaskOptions}?)"/>
    public TaskContext Enqueue(Func<CancellationToken, Task> task, Action<TaskOptions>? options = null)
        => taskQueue.Enqueue(task, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService}(Func{TService,Task},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService>(Func<TService, Task> task, Action<TaskOptions>? options = null) where TService : notnull
        => taskQueue.Enqueue(task, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService}(Func{TService,CancellationToken,Task},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService>(Func<TService, CancellationToken, Task> task, Action<TaskOptions>? options = null) where TService : notnull
        => taskQueue.Enqueue(task, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService1,TService2}(Func{TService1,TService2,CancellationToken,Task},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService1, TService2>(Func<TService1, TService2, CancellationToken, Task> task, Action<TaskOptions>? options = null) where TService1 : notnull where TService2 : notnull
        => taskQueue.Enqueue(task, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService1,TService2,TService3}(Func{TService1,TService2,TService3,CancellationToken,Task},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService1, TService2, TService3>(Func<TService1, TService2, TService3, CancellationToken, Task> task, Action<TaskOptions>? options = null) where TService1 : notnull where TService2 : notnull where TService3 : notnull
        => taskQueue.Enqueue(task, this.MakeOptions(options));

    /// <inheritdoc cref="ITaskQueue.Enqueue{TService1,TService2,TService3,TService4}(Func{TService1,TService2,TService3,TService4,CancellationToken,Task},Action{TaskOptions}?)"/>
    public TaskContext Enqueue<TService1, TService2, TService3, TService4>(Func<TService1, TService2, TService3, TService4, CancellationToken, Task> task, Action<TaskOptions>? options = null) where TService1 : notnull where TService2 : notnull where TService3 : notnull where TService4 : notnull
        => taskQueue.Enqueue(task, this.MakeOptions(options));

#endregion
}
