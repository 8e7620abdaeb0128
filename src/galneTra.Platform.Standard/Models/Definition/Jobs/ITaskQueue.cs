/*
 * Declares one Enqueue entry point with overloads for each way of handing work to a queue. The
 * work can be a plain Action, a started Task, or a delegate that receives a cancellation token and
 * up to four values of the type parameters. Each overload takes an optional callback that adjusts
 * a TaskOptions, and each returns a TaskContext.
 */
using System.Threading;

namespace galneTra.Platform.Standard.Models.Definition.Jobs;

/// <summary>
/// Interface for a task queue with all Enqueue overload combinations.
/// </summary>
public interface ITaskQueue
{
    TaskContext Enqueue( Action action, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService>( Action<TService> action, Action<TaskOptions>? options = null );

    /// <summary>
    /// This delegate is given a CancellationToken and returns an Action instead of running the work
    /// itself.
    /// </summary>
    TaskContext Enqueue( Func<CancellationToken, Action> action, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService>( Func<TService, Action> action, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService>( Func<TService, CancellationToken, Action> action, Action<TaskOptions>? options = null );

    /// <summary>
    /// This overload takes a Task instance that already exists, whereas the overload below takes a
    /// factory that receives a token.
    /// </summary>
    TaskContext Enqueue( Task task, Action<TaskOptions>? options = null );

    TaskContext Enqueue( Func<CancellationToken, Task> task, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService>( Func<TService, Task> task, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService>( Func<TService, CancellationToken, Task> task, Action<TaskOptions>? options = null );

    /// <summary>
    /// The service overloads stop at four type parameters, and each of them also passes a
    /// CancellationToken.
    /// </summary>
    TaskContext Enqueue<TService1, TService2>( Func<TService1, TService2, CancellationToken, Task> task, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService1, TService2, TService3>( Func<TService1, TService2, TService3, CancellationToken, Task> task, Action<TaskOptions>? options = null );

    TaskContext Enqueue<TService1, TService2, TService3, TService4>( Func<TService1, TService2, TService3, TService4, CancellationToken, Task> task, Action<TaskOptions>? options = null );
}
