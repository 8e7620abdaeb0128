/*
 * Registers the job runner and, when started, schedules a recurring monthly cleanup job named
 * "Cleanup" with a one-hour timeout on the job queue it is given.
 */
using galneTra.Platform.Jobs.Jobs;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Jobs {

    public class JobsModule : AppModule {

        override public void ConfigureServices(IServiceCollection services) {

            services.AddJobRunner();
        }

        public Task StartAsync(IJobQueue taskQueue, CancellationToken cancellationToken) {

            // The factory receives the resolved JobQueue and a token, and returns the action that
            // calls Cleanup with that token.
            taskQueue.Enqueue<JobQueue>(
                (queue, token) => () => queue.Cleanup(token),
                options => options.EveryMonth().WithNumber("Cleanup").WithTimeout(TimeSpan.FromHours(1)));

            return Task.CompletedTask;
        }
    }
}
