/*
 * Registers the job and task queues and their hosted runners in the service collection.
 * AddJobRunner builds on AddJobs, which builds on AddTasks. Each queue is registered once as a
 * concrete singleton and resolved again for its interface. If a settings callback is passed, a
 * settings singleton is also registered, bound from configuration and then adjusted by the
 * callback.
 */
using galneTra.Platform.Jobs.Jobs;
using galneTra.Platform.Jobs.Tasks;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.Jobs {

    public static class ServiceCollectionExtensions {

        public static IServiceCollection AddJobs(this IServiceCollection services) {

            // IJobQueue resolves to the same JobQueue singleton, so code that uses the interface
            // and code that uses the class share one queue.
            services.AddTasks().AddSingleton<JobQueue>().AddSingleton<IJobQueue>(e => e.GetRequiredService<JobQueue>());

            return services;
        }

        public static IServiceCollection AddJobRunner(this IServiceCollection services, Action<JobsSetting>? options = null) {

            services.AddJobs().AddHostedService<JobRunner>();

            // With no callback, no JobsSetting registration is added here.
            if (options != null) {
                services.AddSingleton(provider => {
                    // A missing IConfiguration or a missing "Jobs" section gives null, and
                    // defaults are used instead. The callback runs lazily, on first resolution of
                    // JobsSetting, and changes the object that becomes the singleton.
                    var appsetting = provider.GetService<IConfiguration>()?.GetSection("Jobs").Get<JobsSetting>();
                    if (appsetting == null) {
                        appsetting = new JobsSetting();
                    }

                    options(appsetting);
                    return appsetting;
                });
            }

            return services;
        }

        public static IServiceCollection AddTasks(this IServiceCollection services, Action<TasksSetting>? options = null) {

            // The one TaskQueue is the ITaskQueue of every caller, the modules' hosted service (a singleton) included.
            services.AddSingleton<TaskQueue>().AddSingleton<ITaskQueue>(e => e.GetRequiredService<TaskQueue>()).AddHostedService<TaskRunner>();

            if (options != null) {
                services.AddSingleton(provider => {
                    // Follows the same pattern as AddJobRunner, but reads the "Tasks" section and
                    // builds TasksSetting.
                    var appsetting = provider.GetService<IConfiguration>()?.GetSection("Tasks").Get<TasksSetting>();
                    if (appsetting == null) {
                        appsetting = new TasksSetting();
                    }

                    options(appsetting);
                    return appsetting;
                });
            }

            return services;
        }
    }
}
