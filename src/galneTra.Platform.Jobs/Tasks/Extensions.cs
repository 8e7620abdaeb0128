/*
 * Chains continuation tasks onto a TaskContext. Each Then overload enqueues the next task on the
 * previous task's queue, stores the new context in the previous context's NextTask, and returns
 * it, so calls can be chained. MakeOptions applies the caller's option callback once to a fresh
 * TaskOptions, rejects cron schedules, and returns a callback that copies those values and marks
 * the task as a continuation. OnError adds an error handler to the previous task's options and
 * returns that same context.
 */
using Microsoft.Extensions.DependencyInjection;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.Platform.Jobs.Tasks {

    public static class Extensions {

        public static TaskContext OnError(this TaskContext previousTask, Action<Exception> errorAction) {

            previousTask.Options.OnError(errorAction);
            return previousTask;
        }

        public static TaskContext Then(this TaskContext previousTask, Action task, Action<TaskOptions>? options = null) {
            previousTask.NextTask = previousTask.Queue.Enqueue(task, MakeOptions(options));
            return previousTask.NextTask;
        }

        public static TaskContext Then(this TaskContext previousTask, Func<CancellationToken, Action> task, Action<TaskOptions>? options = null) {
            previousTask.NextTask = previousTask.Queue.Enqueue(task, MakeOptions(options));
            return previousTask.NextTask;
        }

        public static TaskContext Then(this TaskContext previousTask, Task task, Action<TaskOptions>? options = null) {

            previousTask.NextTask = previousTask.Queue.Enqueue(task, MakeOptions(options));
            return previousTask.NextTask;
        }

        public static TaskContext Then<TService>(this TaskContext previousTask, Func<TService, CancellationToken, Task> task, Action<TaskOptions>? options = null) where TService : notnull {
            previousTask.NextTask = previousTask.Queue.Enqueue(task, MakeOptions(options));
            return previousTask.NextTask;
        }

        private static Action<TaskOptions> MakeOptions(Action<TaskOptions>? options) {

            // The caller's callback runs immediately, at enqueue time, on a throwaway object, so
            // the cron check can happen before anything is queued.
            var originalOptions = new TaskOptions();
            if (options != null) {
                options(originalOptions);
            }

            // MakeOptions runs as an argument before Enqueue, so a continuation with a cron
            // expression throws ArgumentException with no task queued and NextTask left unchanged.
            if (!originalOptions.CronExpression.IsEmpty()) {
                throw new ArgumentException($"Can not enqueue {originalOptions.Name} because Cron expression is not supported for a continuation task.");
            }

            // The returned callback copies fields from the captured object into the TaskOptions
            // the queue supplies. The result has the caller's settings with IsContinuationTask
            // forced to true.
            return (nextOptions) => {
                nextOptions.IsContinuationTask = true;
                nextOptions.Name = originalOptions.Name;

                nextOptions.CronExpression = originalOptions.CronExpression;
                nextOptions.CronFormat = originalOptions.CronFormat;
                nextOptions.Delay = originalOptions.Delay;
                nextOptions.Timeout = originalOptions.Timeout;
                nextOptions.StartOnValue = originalOptions.StartOnValue;
                nextOptions.EndsOnValue = originalOptions.EndsOnValue;

                nextOptions.RetryCount = originalOptions.RetryCount;

                // The account, cancellation token and error handler are copied too, so the
                // continuation keeps the ones the caller set.
                nextOptions.AccountId = originalOptions.AccountId;
                nextOptions.CancellationToken = originalOptions.CancellationToken;
                nextOptions.OnErrorValue = originalOptions.OnErrorValue;
            };
        }
    }
}
