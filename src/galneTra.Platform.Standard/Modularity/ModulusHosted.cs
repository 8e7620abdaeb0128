/*
 * Runs every registered module's StartAsync when the host starts and its StopAsync when it stops,
 * by enqueueing one work item per module on the task queue instead of calling it directly. Each
 * item finds the method by reflection and invokes it through one lazily created scope that all
 * modules share, passing the queue's token. Start failures are logged and rethrown, while stop
 * failures are only logged. The scope is built from the first AppModule's ServiceProvider, which
 * UseModules sets.
 */
using System.Reflection;
using System.Runtime.ExceptionServices;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Standard.Modularity;

internal class ModulusHosted(ITaskQueue taskQueue, ILogger<AppModule> logger, AppModuleList modules) : BackgroundService, IAsyncDisposable
{
    private readonly ITaskQueue _taskQueue = taskQueue;
    private readonly ILogger<AppModule> _logger = logger;
    private readonly AppModuleList _modules = modules;

    // We need a scope for background module calls that is separate from
    // regular requests to avoid ObjectDisposedException in database contexts.
    private readonly Lazy<AsyncServiceScope> _scope = new(() =>
    {
        // First() throws when the list holds no AppModule, and the provider must already be
        // assigned when the first item runs.
        var factory = modules.OfType<AppModule>().First().ServiceProvider.GetRequiredService<IServiceScopeFactory>();
        return factory.CreateAsyncScope();
    });

    private async Task ExecuteAsync(string methodName, bool throwOnFirstFailure, CancellationToken stoppingToken)
    {
        // Lets the caller continue before the enqueue loop runs.
        await Task.Yield();

        // Enqueue all modules with their actions
        foreach (var module in _modules)
        {
            _taskQueue.Enqueue(async token =>
            {
                await InvokeModuleMethodAsync(module, methodName, throwOnFirstFailure, token);
            });
        }
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken) =>
        ExecuteAsync("StartAsync", true, stoppingToken);

    public override Task StopAsync(CancellationToken stoppingToken) =>
        ExecuteAsync("StopAsync", false, stoppingToken);

    public async ValueTask DisposeAsync()
    {
        // Ensure scope disposal before container disposal
        if (_scope.IsValueCreated)
        {
            await _scope.Value.DisposeAsync();
        }
    }

    private async Task InvokeModuleMethodAsync(object module, string methodName, bool throwOnFirstFailure, CancellationToken stoppingToken)
    {
        var moduleName = module.GetType().Name;

        try
        {
            // Skips virtual methods that are not overrides; OrderBy puts non-overrides before
            // overrides.
            var method = module.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .OrderBy(m => m.IsOverride())
                .FirstOrDefault(m => m.Name == methodName &&
                                     (!m.IsVirtual || (m.IsVirtual && m.IsOverride())));

            if (method is null) return;

            _logger.LogInformation($"  → {moduleName}.{methodName}() starting...");

            if (method.IsAsync())
            {
                await _scope.Value.ServiceProvider.InvokeAsync(method, module, [stoppingToken]);
            }
            else
            {
                _scope.Value.ServiceProvider.Invoke(method, module, [stoppingToken]);
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);

            if (throwOnFirstFailure)
            {
                // Reflection wraps the module's exception; rethrowing the inner one keeps its
                // original stack trace.
                if (ex is TargetInvocationException)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
                }
                throw;
            }
        }
    }
}
