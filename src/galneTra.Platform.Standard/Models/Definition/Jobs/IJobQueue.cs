/*
 * Queues jobs and returns a JobContext for each, with an optional callback that sets JobOptions.
 * Work is given as a stored task id or as an expression tree, either directly or built by a
 * factory that receives a CancellationToken and, in some overloads, a TService instance or the
 * IServiceProvider. The internal overloads mirror the public ones with an extra ActionState
 * argument and are hidden from outside the assembly.
 */
namespace galneTra.Platform.Standard.Models.Definition.Jobs;

using System.Linq.Expressions;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.Extensions.DependencyInjection;

public interface IJobQueue
{

    Task<JobContext> Enqueue(long taskId, Action<JobOptions>? options = null);

    /// <summary>
    /// Taking Expression&lt;Action&gt; rather than Action keeps the call as an inspectable tree
    /// instead of an opaque delegate.
    /// </summary>
    Task<JobContext> Enqueue(
        Expression<Action> task, Action<JobOptions>? options = null);

    internal Task<JobContext> Enqueue(
        Func<ActionState, Expression<Action>> exp,
        Action<JobOptions>? options = null);

    Task<JobContext> Enqueue(
        Func<CancellationToken, Expression<Action>> task,
        Action<JobOptions>? options = null);

    internal Task<JobContext> Enqueue(
        Func<CancellationToken, ActionState, Expression<Action>> task,
        Action<JobOptions>? options = null);

    Task<JobContext> Enqueue(
        Expression<Func<Task>> task,
        Action<JobOptions>? options = null);

    internal Task<JobContext> Enqueue(
        Expression<Func<ActionState, Task>> task,
        Action<JobOptions>? options = null);

    Task<JobContext> Enqueue(
        Func<CancellationToken, Expression<Func<Task>>> task,
        Action<JobOptions>? options = null);

    internal Task<JobContext> Enqueue(
        Func<CancellationToken, ActionState, Expression<Func<Task>>> task,
        Action<JobOptions>? options = null);

    Task<JobContext> Enqueue<TService>(
           Func<TService, CancellationToken, Expression<Func<Task>>> task,
           Action<JobOptions>? options = null);

    internal Task<JobContext> Enqueue<TService>(
        Func<TService, CancellationToken, ActionState,
            Expression<Func<Task>>> task,
        Action<JobOptions>? options = null);

    Task<JobContext> Enqueue(
           Func<IServiceProvider, CancellationToken, Expression<Func<Task>>> task,
           Action<JobOptions>? options = null);

    internal Task<JobContext> Enqueue(
        Func<IServiceProvider, CancellationToken, ActionState,
            Expression<Func<Task>>> task,
        Action<JobOptions>? options = null);
}
