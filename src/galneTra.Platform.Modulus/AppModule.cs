/*
 * Base type for plug-in modules: descriptive properties plus empty hooks that the discovery and
 * hosting code calls only when a subclass overrides them or declares a non-virtual method of the
 * same name. ConfigureServices runs while services are registered, Configure while the pipeline
 * and endpoints are built, and StartAsync and StopAsync from the background hosted service.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Modulus;

/// <summary>
/// The attribute is inherited, so a concrete subclass with no attribute of its own is still
/// discovered, with priority 0.
/// </summary>
[AppModule]
[DebuggerDisplay("{Name}")]
public abstract class AppModule : IAsyncDisposable, IDisposable
{
    public virtual string Name => GetType().Name;

    public virtual string Website => null;

    public virtual string Version => null;

    public virtual string Description => null;

    public virtual string Category => null;

    public virtual string Author => null;

    public virtual void ConfigureServices(IServiceCollection services)
    {

    }

    public virtual void ConfigureServices(IMvcBuilder builder)
    {

    }

    public virtual void Configure(IApplicationBuilder app)
    {

    }

    public virtual void Configure(IApplicationBuilder app, IEndpointRouteBuilder endpoints)
    {

    }

    public virtual void Configure(IEndpointRouteBuilder endpoints)
    {

    }

    public virtual Task StartAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public virtual Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public virtual ValueTask DisposeAsync()
    {
        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Forwards to DisposeAsync, so subclasses need to override only the async cleanup.
    /// </summary>
    public async void Dispose()
    {
        await DisposeAsync();
    }
}
