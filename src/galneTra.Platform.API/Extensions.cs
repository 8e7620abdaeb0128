using galneTra.Platform.API.Core;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.DependencyInjection;

namespace galneTra.Platform.API;

/// <summary>
/// Provides extension methods for MVC builders and application parts.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Configures the feature providers.
    /// </summary>
    public static IMvcBuilder AddFeatureProviders(this IMvcBuilder builder)
    {
        // The configuration runs when the part manager is set up, so providers registered in the
        // service collection beforehand are the ones picked up.
        return builder.ConfigureApplicationPartManager(manager =>
        {
            // copy additional feature providers
            var providers = builder.Services.BuildServiceProvider().GetServices<IApplicationFeatureProvider>().ToList();
            // The default controller discovery is replaced only when custom providers exist; with
            // none registered MVC keeps its standard behaviour.
            if (providers.Any())
            {
                // Only the first default controller provider is removed, so the custom providers
                // decide which types count as controllers.
                var defaults = manager.FeatureProviders.OfType<ControllerFeatureProvider>().FirstOrDefault();
                if (defaults is not null)
                {
                    manager.FeatureProviders.Remove(defaults);
                }
                // Custom providers are appended in registration order after the default is
                // removed.
                foreach (var provider in providers)
                {
                    manager.FeatureProviders.Add(provider);
                }
            }
        });
    }

    /// <summary>
    /// Streams actions that return IAsyncEnumerable as newline-delimited JSON (application/x-ndjson).
    /// </summary>
    public static IMvcBuilder AddNdjson(this IMvcBuilder builder)
    {
        return builder.AddMvcOptions(options =>
        {
            options.Filters.Add<NdJsonResourceFilter>();
            options.OutputFormatters.Insert(0, new NdJsonOutputFormatter());
        });
    }

    /// <summary>
    /// The repository's set limited to the given ids.
    /// </summary>
    public static IQueryable<T> WithId<T>(this IRepository<T> repository, long[] ids)
        where T : class, IRootEntity, IHaveId
    {
        return repository.Set().Where(e => ids.Contains(e.Id));
    }
}
