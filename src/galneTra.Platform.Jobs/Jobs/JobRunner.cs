/*
 * Runs as a hosted background loop that executes queued jobs. Each pass opens a service scope,
 * waits for the job queue's startup, then pulls jobs and runs them in parallel. At least three run
 * at once, or more if the configured concurrency or the processor count is higher. Each job runs
 * in its own scope that carries the job's account, waits for its start time, is marked Processing,
 * is executed and is then marked Succeeded. Errors accepted by IsTransitional record Cancelled or
 * Undecided, and any other error records Failed. After a pass ends or throws, the loop waits five
 * minutes and repeats until the host stops.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Jobs.Jobs;
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using Microsoft.Extensions.DependencyInjection;
using galneTra.Platform.Standard.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Jobs.Jobs;

internal class JobRunner : BackgroundService
{
    /// <inheritdoc />
    public JobRunner(JobsSetting jobsSetting, IServiceScopeFactory serviceScopeFactory, ILogger<JobRunner> logger)
    {
        _logger = logger;

        _jobsSetting = jobsSetting;
        _serviceScopeFactory = serviceScopeFactory;
    }

    /// <inheritdoc />
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            var scope = _serviceScopeFactory.CreateAsyncScope();
            
            _telemetry = scope.ServiceProvider.GetRequiredService<ITelemetry>();

            var runnerQueue = scope.ServiceProvider.GetRequiredService<JobQueue>();

            try
            {
                // Yielding lets ExecuteAsync hand control back to the host before the queue waits,
                // so host startup is not held up by this loop.
                await Task.Yield();
                
                await runnerQueue.WaitStartup();
						
                await runnerQueue
                      .Pull(stoppingToken)
                      .RunAsync(async backgroundJob =>
                                {
                                    // The job's own scope registers a TaskAccount for the job's
                                    // AccountId as IAccount, so services resolved for this job see
                                    // that account.
                                    var taskScope = _serviceScopeFactory.CreateAsyncScope(services =>
                                    {
                                        var authentication = new TaskAccount(backgroundJob.AccountId);
										
                                        services.AddSingleton<IAccount>(authentication);
                                    });
				
                                    try
                                    {
                                        var jobQueue = taskScope.GetRequiredService<JobQueue>();
									
                                        try
                                        {
	                                        // The timeout is taken from the job first, then from
	                                        // settings, then defaults to one hour. For example,
	                                        // with no job timeout and a 30-minute setting, the job
	                                        // gets 30 minutes.
	                                        var timeout = backgroundJob.Timeout ?? _jobsSetting.Timeout ?? TimeSpan.FromHours(1);
	                                        
	                                        using var timeoutCancellationTokenSource 				  = new CancellationTokenSource(timeout);
	                                        // The linked token cancels when the host stops or the
	                                        // timeout elapses, whichever comes first. The wait for
	                                        // StartOn also counts against the timeout.
	                                        using var cancellationTokenSource  = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken, timeoutCancellationTokenSource.Token);
                                            
	                                        await backgroundJob.StartOn.WaitUntil(cancellationTokenSource.Token);
											
	                                        var updateResult = await jobQueue.UpdateEntry(backgroundJob.Id, ActionState.Processing, Error.Ok, backgroundJob.EditedOn, cancellationTokenSource.Token);

	                                        // If the Processing update fails, the job is not
	                                        // executed. The callback pauses ten seconds and
	                                        // returns without writing any other state.
	                                        if (updateResult.IsFailure())
	                                        {
		                                        await Task.Delay(10_000, cancellationTokenSource.Token);
		                                        
		                                        return;
	                                        }
											
	                                        await jobQueue.ExecuteAsync(backgroundJob, cancellationTokenSource.Token);

	                                        // Throw turns a failed Succeeded update into an
	                                        // exception, so it lands in the catch blocks below.
	                                        await (jobQueue.UpdateEntry(backgroundJob.Id, ActionState.Succeeded, Error.Ok, default, cancellationTokenSource.Token)).Throw();
									        
	                                        _telemetry.Succeeded<BackgroundJob>(backgroundJob, EntityAction.Add);
	                                        
										}
                                        catch (Exception exception) when (exception.IsTransitional())
                                        {
											// This update uses stoppingToken rather than the
											// linked token, so the state can still be written
											// after the job's timeout fires. The job is Cancelled
											// if the host is stopping and Undecided otherwise.
											await jobQueue.UpdateEntry(backgroundJob.Id, stoppingToken.IsCancellationRequested ? ActionState.Cancelled : ActionState.Undecided, new Error(exception) { Status =		System.Net.HttpStatusCode.RequestTimeout }, default, stoppingToken);

											_telemetry.Failed<BackgroundJob>(backgroundJob, EntityAction.Add);
                                        }
                                        catch (Exception exception)
                                        {
	                                        _logger.LogWarning(exception, $"An error occurred during execution of a background task.{Environment.NewLine}{exception.Message}");
									
											// The innermost exception is stored with a 500 status,
											// while the full exception is logged.
											await jobQueue.UpdateEntry(backgroundJob.Id, ActionState.Failed, new Error(exception.GetBaseException()) { Status = 		System.Net.HttpStatusCode.InternalServerError }, default, stoppingToken);

											_telemetry.Failed<BackgroundJob>(backgroundJob, EntityAction.Add);
                                        }
                                    }
                                    finally
                                    {
										// Disposing in finally releases the job's scope whether
										// the job succeeded, failed or returned early.
										await taskScope.DisposeAsync();
                                    }
                                }, Math.Max(_jobsSetting.Concurrency ?? Environment.ProcessorCount, 3),
                                token: stoppingToken)
                      .Throw();
            }
            catch (Exception exception)
            {
	            // A failure while pulling is logged only, so the outer loop keeps running.
	            _logger.LogWarning(exception, $"JobRunner crash while pulling background jobs{Environment.NewLine}{exception.Message}");
            }
            finally
            {
	            await scope.DisposeAsync();
            }

            // NoThrow keeps a stop request during this pause from throwing. The while condition
            // then ends the loop.
            await Task.Delay(TimeSpan.FromMinutes(5), stoppingToken).NoThrow();
        }
    }

    readonly JobsSetting _jobsSetting;
    readonly ILogger<JobRunner> _logger;

    readonly IServiceScopeFactory _serviceScopeFactory;
    /// <summary>
    /// This field is replaced on every pass and is shared by all job callbacks started in that
    /// pass.
    /// </summary>
    ITelemetry _telemetry;
}
