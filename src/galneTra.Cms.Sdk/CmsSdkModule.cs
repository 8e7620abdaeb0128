/*
 * Registers the licensing, delivery, order and newsletter clients with dependency injection, then
 * queues a deferred license restore when the module starts. ConfigureServices must run before
 * StartAsync, because the queued job resolves LicenseSdkClient from the container.
 */
using galneTra.Cms.Sdk.Communication;
using galneTra.Cms.Sdk.Licensing;
using galneTra.Cms.Standard;
using galneTra.Communication.Standard;
using galneTra.Platform.Modulus;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Definition.Tasks;
using galneTra.Security.Standard;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;

namespace galneTra.Cms.Sdk;

/// <summary>
/// Registers the CMS SDK clients and the library service references.
/// </summary>
public class CmsSdkModule : AppModule
{
    /// <inheritdoc />
    public void ConfigureServices(IServiceCollection services, ILogger<CmsSdkModule> logger)
    {
        // The open generic registration makes every RepositoryInterceptor<T> resolve to
        // LicenseInterceptor<T>, so the license check applies to each entity type.
        services.AddTransient<LicenseValidator>()
            .AddTransient<LicenseSdkClient>()
            .AddTransient<DeliveryClient>()
            .AddTransient(typeof(RepositoryInterceptor<>), typeof(LicenseInterceptor<>))
            .AddTransient<OrderClient>()
            .AddTransient<INewsletterClient, NewsletterClient>()
            .AddSingleton(provider => provider.GetRequiredService<LicenseSdkClient>().DefaultLicense)
            .TryAddSingleton<Cryptography>();
    }

    /// <summary>
    /// Queues the license restore job one minute after start.
    /// </summary>
    /// <param name="jobs">The job queue.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public Task StartAsync(IJobQueue jobs, CancellationToken cancellationToken)
    {
        // The outer lambda receives the resolved LicenseSdkClient and a token. It returns the
        // deferred Restore call, which runs after a one-minute delay.
        jobs.Enqueue<LicenseSdkClient>(
            (license, token) => () => license.Restore(token),
            options => options.WithDelay(TimeSpan.FromMinutes(1)));

        // StartAsync does not wait for the job to run.
        return Task.CompletedTask;
    }
}
