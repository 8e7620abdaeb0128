/*
 * Contract for queueing background jobs, either by an existing task id or by an expression
 * describing the work. Every overload takes an optional options callback and returns a JobContext.
 */
using galneTra.Platform.Standard.Models.Processing;

using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Models.Definition.Tasks
{
    public interface IJobQueue
    {
        Task<JobContext> Enqueue(long taskId, Action<JobOptions> options = null);

        Task<JobContext> Enqueue(Expression<Action> task, Action<JobOptions> options = null);
        /// <summary>
        /// Each public overload has an internal twin whose factory also receives an ActionState;
        /// because they are internal, these twins can be called only inside this assembly.
        /// </summary>
        internal Task<JobContext> Enqueue(Func<ActionState, Expression<Action>> exp, Action<JobOptions> options = null);

        /// <summary>
        /// These factories receive a CancellationToken and build the job expression from it.
        /// </summary>
        Task<JobContext> Enqueue(Func<CancellationToken, Expression<Action>> task, Action<JobOptions> options = null);
        internal Task<JobContext> Enqueue(Func<CancellationToken, ActionState, Expression<Action>> task, Action<JobOptions> options = null);

        Task<JobContext> Enqueue(Expression<Func<Task>> task, Action<JobOptions> options = null);
        internal Task<JobContext> Enqueue(Expression<Func<ActionState, Task>> task, Action<JobOptions> options = null);

        Task<JobContext> Enqueue(Func<CancellationToken, Expression<Func<Task>>> task, Action<JobOptions> options = null);
        internal Task<JobContext> Enqueue(Func<CancellationToken, ActionState, Expression<Func<Task>>> task, Action<JobOptions> options = null);

        /// <summary>
        /// The factory receives a TService, or in the overload below an IServiceProvider, together
        /// with the token.
        /// </summary>
        Task<JobContext> Enqueue<TService>(Func<TService, CancellationToken, Expression<Func<Task>>> task, Action<JobOptions> options = null);
        internal Task<JobContext> Enqueue<TService>(Func<TService, CancellationToken, ActionState, Expression<Func<Task>>> task, Action<JobOptions> options = null);

        Task<JobContext> Enqueue(Func<IServiceProvider, CancellationToken, Expression<Func<Task>>> task, Action<JobOptions> options = null);
        internal Task<JobContext> Enqueue(Func<IServiceProvider, CancellationToken, ActionState, Expression<Func<Task>>> task, Action<JobOptions> options = null);
    }
}
