/*
 * Background hosted service that, after the host has started and a fixed delay, calls each
 * module's StartAsync (or StopAsync on shutdown) in list order. Methods are invoked through one
 * lazily created service scope shared by both runs. Start stops at the first failure; stop tries
 * every module and throws all failures together.
 */
using galneTra.Platform.Standard.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Modulus;

internal class ModulusHosted(
    IServiceScopeFactory serviceScopeFactory,
    AppModuleList modules,
    IHostLifetime hostLifetime,
    ILogger<AppModule> logger) 
    : BackgroundService, IAsyncDisposable
{
    private readonly ILogger<AppModule> _logger = logger;
    private readonly AppModuleList _modules = modules;
    private readonly IHostLifetime _hostLifetime = hostLifetime;
    /// <summary>
    /// Created on first use and shared by the start and stop runs; DisposeAsync releases it only if
    /// it was created.
    /// </summary>
    private readonly Lazy<AsyncServiceScope> _scope = new(() => serviceScopeFactory.CreateAsyncScope());

    private async Task ExecuteAsync(string methodName, CancellationToken stoppingToken, bool throwOnFirstFailure)
    {
        // We yield the thread and make sure that no unexpected synchronous behavior 
        // delays the host from starting.
        await Task.Yield();

        await _hostLifetime.WaitForStartAsync(stoppingToken);
        // Waits 10 seconds when SettingBase.IsDev is true and 15 otherwise; cancelling
        // stoppingToken ends the wait with an exception.
        await Task.Delay(Models.Settings.SettingBase.IsDev ? 10000 : 15000, stoppingToken);

        List<Exception> exceptions = null;
        foreach (var module in _modules)
        {
            try
            {
                var method = module.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .OrderBy(m => m.IsOverride())
                    .FirstOrDefault(m => m.Name == methodName && (!m.IsVirtual || (m.IsVirtual && m.IsOverride())));

                if (method == null) continue;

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
                    // Reflection wraps the method's own exception; rethrowing the inner exception
                    // through ExceptionDispatchInfo keeps its original stack trace.
                    if (ex is TargetInvocationException)
                    {
                        // Unwrap the inner exception
                        ExceptionDispatchInfo.Capture(ex.InnerException ?? ex).Throw();
                    }

                    throw;
                }

                exceptions ??= [];
                exceptions.Add(ex);
            }
        }

        if (exceptions != null)
        {
            // For example, two failing StopAsync methods give one AggregateException with two
            // inner exceptions.
            throw new AggregateException(exceptions);
        }
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        return ExecuteAsync("StartAsync", stoppingToken, true);
    }

    public async override Task StopAsync(CancellationToken stoppingToken)
    {
        // The stop run also waits for host start and the delay, and it keeps going past failures
        // so every module gets its StopAsync call.
        await base.StopAsync(stoppingToken);
        await ExecuteAsync("StopAsync", stoppingToken, throwOnFirstFailure: false);
    }

    public async ValueTask DisposeAsync()
    {
        if (_scope.IsValueCreated)
        {
            await _scope.Value.DisposeAsync();
        }
    }
}
