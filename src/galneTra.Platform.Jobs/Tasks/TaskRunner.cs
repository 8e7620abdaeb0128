/*
 * Runs queued background tasks as a hosted service. An outer loop opens a scope, resolves the
 * TaskQueue and telemetry, and streams tasks from the queue through RunAsync with bounded
 * parallelism. Each task gets its own scope, where IAccount is a TaskAccount for the AccountId
 * recorded at enqueue time, plus a timeout linked with host shutdown, an optional culture and a
 * retry policy. Outcomes are counted in telemetry as succeeded, timed out or failed. Afterwards,
 * cron tasks are re-enqueued for their next occurrence and any chained NextTask is enqueued, while
 * pipeline errors are logged and the loop restarts after a one-second pause.
 */
using Cronos;
using galneTra.Platform.Jobs.Jobs;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using Microsoft.Extensions.DependencyInjection;
using galneTra.Platform.Standard.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Jobs.Tasks;

/// <summary>
/// Background task runner.
/// </summary>
internal class TaskRunner(
    TasksSetting tasksSetting,
    IServiceScopeFactory serviceScopeFactory,
    ILogger<JobRunner> logger) : BackgroundService
{
#region Private Fields

    /// <summary>
    /// Reassigned at the start of every outer iteration and read by task callbacks only when they
    /// finish. A callback therefore records its outcome on whichever scope's telemetry instance is
    /// current at that time.
    /// </summary>
    private ITelemetry _telemetry = null!;

#endregion
#region Protected Methods

    /// <inheritdoc cref="BackgroundService.ExecuteAsync(CancellationToken)"/>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Restarts the whole pulling pipeline whenever it returns or throws; only cancellation of
        // stoppingToken ends the runner.
        while (!stoppingToken.IsCancellationRequested)
        {
            // The outer scope lives for one pass of the pipeline and is disposed when the
            // iteration ends, so after an error the queue and telemetry are resolved afresh.
            await using var executeScope = serviceScopeFactory.CreateAsyncScope();
            _telemetry = executeScope.ServiceProvider.GetRequiredService<ITelemetry>();
            var runnerQueue = executeScope.ServiceProvider.GetRequiredService<TaskQueue>();

            // Parallelism is the configured Concurrency, otherwise the processor count, but never
            // below 3. A setting of 2 gives 3, and with no setting an 8-core machine gives 8.
            try
            {
                // Pulling tasks begins only after this wait has completed.
                await runnerQueue.WaitStartup();

                // Pull jobs from queue
                await runnerQueue
                    .EnumerateTasks(stoppingToken)
                    .RunAsync(async taskEntry =>
                              {
                                  // skip invalid or canceled tasks
                                  if (taskEntry == null)
                                      return;

                                  // A fresh scope per task, disposed once the task and its
                                  // follow-ups are handled, so scoped services resolved here
                                  // belong to this task alone.
                                  await using var taskScope = serviceScopeFactory.CreateAsyncScope(services =>
                                                                                       {
                                                                                           // Resolving IAccount inside the task yields the id
                                                                                           // captured at enqueue time, with 0 standing for no
                                                                                           // authenticated account.
                                                                                           services.AddScoped<IAccount>(e => new TaskAccount(taskEntry.Options.AccountId));
                                                                                       });
                                  try
                                  {
                                      // manage timeout for task
                                      using var timeoutCancellationTokenSource =
                                          new CancellationTokenSource(taskEntry.Options.Timeout ?? tasksSetting.Timeout ?? TimeSpan.FromHours(1));

                                      // Host shutdown always cancels the task. If the task
                                      // supplies its own token, that token is linked in place of
                                      // the timeout token. Otherwise the timeout applies, taken
                                      // from the task's options, then the settings, then a
                                      // one-hour default.
                                      using var cancellationTokenSource =
                                          CancellationTokenSource.CreateLinkedTokenSource(stoppingToken,
                                                                                          taskEntry.Options.CancellationToken
                                                                                                   ?? timeoutCancellationTokenSource.Token);

                                      // The task's culture takes precedence over Lang.Culture;
                                      // when both are null the thread keeps its current culture.
                                      var cultureInfo = taskEntry.Options.CultureInfo ?? Lang.Culture;
                                      if (cultureInfo != null)
                                      {
                                          Thread.CurrentThread.CurrentCulture   = cultureInfo;
                                          Thread.CurrentThread.CurrentUICulture = cultureInfo;
                                      }

                                      // Retry count follows the same precedence: the task's value,
                                      // then the settings, then 0. Each attempt receives the
                                      // linked token and the per-task scope.
                                      await tasksSetting
                                            .RetryPolicyWith(taskEntry.Options.RetryCount ?? tasksSetting.RetryCount ?? 0)
                                            .ExecuteAsync(_ => taskEntry.Task(taskScope, _),
                                                          cancellationTokenSource.Token);
                                      // Counted as a success only when the retry-wrapped execution
                                      // completes without throwing.
                                      _telemetry.Succeeded("TaskJob");
                                  }
                                  catch (Exception ex) when (ex.IsTransitional())
                                  {
                                      // task was cancelled or it has timed out
                                      taskEntry.Options.OnErrorValue?.Invoke(ex);
                                      // On this path a registered error callback is invoked, but
                                      // nothing is logged.
                                      _telemetry.TimedOut("TaskJob");
                                  }
                                  catch (Exception ex)
                                  {
                                      // unhandled exception
                                      if (taskEntry.Options.OnErrorValue == null)
                                          logger.LogWarning(ex,
                                                            taskEntry.Options.Name == null
                                                                ? "An error occurred during execution of a background task."
                                                                : $"An error occurred during execution of a background task {taskEntry.Options.Name}.");
                                      else
                                          taskEntry.Options.OnErrorValue(ex);

                                      // Unlike the timeout path, a failure is logged only when no
                                      // error callback is registered; otherwise the callback alone
                                      // receives it.
                                      _telemetry.Failed("TaskJob");
                                  }
                                  finally
                                  {
                                      // Follow-up scheduling runs whatever the outcome, including
                                      // failures and timeouts.
                                      try
                                      {
                                          // Read once so that the end-date check and the chained
                                          // task use the same instant.
                                          var now = DateTimeOffset.UtcNow;

                                          // this task continues if we are still within the duration
                                          if (taskEntry.Options.CronExpression != null
                                              && (taskEntry.Options.EndsOnValue == null || taskEntry.Options.EndsOnValue > now))
                                          {
                                              // The next occurrence is searched from the later of
                                              // StartOn and now. With StartOn a day ahead, the
                                              // schedule begins after StartOn, while a past or
                                              // missing StartOn continues from now.
                                              var startOn = taskEntry.Options.StartOnValue ?? now;
                                              // The same entry is re-enqueued through the task
                                              // scope's TaskQueue for as long as EndsOn is unset
                                              // or still in the future.
                                              taskScope.GetRequiredService<TaskQueue>()
                                                       .Enqueue(taskEntry,
                                                                CronExpression.Parse(taskEntry.Options.CronExpression, taskEntry.Options.CronFormat)
                                                                              .GetNextOccurrence(startOn > now ? startOn.UtcDateTime : now.UtcDateTime));
                                          }

                                          // should we enqueue a next task
                                          if (taskEntry.NextTask != null)
                                              taskScope.GetRequiredService<TaskQueue>()
                                                       .Enqueue(taskEntry.NextTask,
                                                                now.UtcDateTime);
                                      }
                                      catch (Exception ex)
                                      {
                                          // Enqueue failures go to both the error callback and the
                                          // log, and leave the outcome already counted in
                                          // telemetry unchanged.
                                          taskEntry.Options.OnErrorValue?.Invoke(ex);
                                          logger.LogWarning(ex,
                                                            taskEntry.Options.Name == null
                                                                ? "Error while enqueueing follow up task."
                                                                : $"Error while enqueueing follow up task of {taskEntry.Options.Name}.");
                                      }
                                  }
                              },
                              Math.Max(tasksSetting.Concurrency ?? Environment.ProcessorCount, 3),
                              null,
                              stoppingToken)
                    .Throw();
            }
            catch (Exception ex)
            {
                // A short delay follows, so a persistent error does not make the loop spin.
                logger.LogWarning(ex, "Error while pulling tasks");
                try
                {
                    // Cancellation during this pause is caught, so shutdown ends the method
                    // normally instead of with an exception.
                    await Task.Delay(TimeSpan.FromSeconds(1), stoppingToken);
                }
                catch (OperationCanceledException)
                {
                    // host is stopping; the loop condition ends the runner
                }
            }
        }
    }

#endregion
}
