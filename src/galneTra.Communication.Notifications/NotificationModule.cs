/*
 * Wires up notifications. It registers SignalR with the app's JSON payload settings and a
 * transient notification service, and maps the hub at "Events" behind authorization. On start it
 * queues a named background job running the service's Listen. TestOperation keeps advancing the
 * step counter of an operation.
 */
using System.Text.Json;
using galneTra.Communication.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace galneTra.Communication.Notifications;

[AppModule]
public class NotificationModule : AppModule
{
    public void ConfigureServices(IServiceCollection services, Settings settings)
    {
        services.AddSignalR(o =>
            {
                // Detailed hub errors are sent to clients only when running in development.
                o.EnableDetailedErrors = Settings.IsDev;
            })
            .AddJsonProtocol(options =>
            {
                options.PayloadSerializerOptions = settings.JsonSetting;
            });

        // Transient means each resolution, such as the hub and the queued job, gets its own
        // service instance.
        services.AddTransient<INotificationService, NotificationService>();
    }
    
    public override void Configure(IApplicationBuilder app, IEndpointRouteBuilder endpoints)
    {
        endpoints.MapHub<NotificationHub>("Events")
            .RequireAuthorization();
    }

    public Task StartAsync(ITaskQueue taskQueue, IHostApplicationLifetime lifetime)
    {
        // The job gets the application-stopping token, so shutting down can cancel Listen.
        taskQueue.Enqueue<INotificationService>(
            async (notificationService, token) =>
            {
                
                await notificationService.Listen(token);
            },
            options => options.Named("NotificationService")
                .WithCancellationToken(lifetime.ApplicationStopping));

        // Returns at once; the listener runs in the task queue and does not block startup.
        return Task.CompletedTask;
    }

    public async Task TestOperation(IRepository<Operation> repository, CancellationToken token)
    {
        var working = await repository.Of<Notification>(true).FirstAsync(4, token);
        var operation = await repository.FirstAsync(working.OperationId, token);
        // Resets the operation to step 0 of 100 and marks it in progress before the loop.
        await repository.Update(operation.Id)
            .Set(e => e.Step, 0)
            .Set(e => e.StepName, "Starting")
            .Set(e => e.MaxSteps, 100)
            .Set(e => e.State, ActionState.InProgress)
            .SaveAsync(token);
            
        // The loop has no exit of its own and ends only when the token cancels a save or
        // Task.Delay. It writes one step per second, cycling 1 to 100. For example, after i = 99
        // writes "Step 100", i becomes 100, is reset to 0, and "Step 1" is written next.
        for (var i = 0;; i++)
        {
            if (i >= 100)
            {
                i = 0;
            }

            await repository.Update(operation.Id)
                .Set(e => e.Step, i + 1)
                .Set(e => e.StepName, $"Step {i + 1}")
                .SaveAsync(token);

            await Task.Delay(1000, token);
        }
    }
}
