using System.Reflection;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Standard.Modularity;

public static class ModulesExtensions
{
    public static IServiceCollection AddModules(this IServiceCollection services, bool invokeConfigureServicesMethod = true)
    {
        // Candidates come from the registry under the "Modules" key; an empty set stops startup
        // here rather than running with no modules.
        var appModules = TypesRegistry.GetTypes("Modules");

        if (!appModules.Any())
        {
            throw new InvalidOperationException("No modules found. Make sure to add the [AppModule] attribute to your module classes and that they are included in the compilation.");
        }

        // A temporary provider built from registrations so far, used only to construct modules and
        // call their ConfigureServices; it is disposed before returning.
        var serviceProvider = services.BuildServiceProvider();

        var logger = serviceProvider.GetRequiredService<ILogger<AppModule>>();
        var isDev = serviceProvider.GetRequiredService<IHostEnvironment>().IsDevelopment();
        var modules = new AppModuleList();

        // Initialize all modules
        IEnumerable<Type> GetSortedModules() =>
            TopologicalSort(appModules
                .Where(e => e.GetCustomAttribute<AppModuleAttribute>() is { } a && !e.IsAbstract && !a.Ignore && (!isDev || !a.SkipOnDev))
                .ToList());

        try
        {
            foreach (var moduleType in GetSortedModules())
            {
                try
                {
                    // If construction fails with InvalidOperationException, the provider is rebuilt so
                    // services added by earlier modules become resolvable, then the module is retried
                    // once; a second failure propagates.
                    ConfigureModule(moduleType);
                }
                catch (InvalidOperationException)
                {
                    serviceProvider.Dispose();
                    serviceProvider = services.BuildServiceProvider();
                    ConfigureModule(moduleType);
                }
            }
        }
        catch
        {
            serviceProvider.Dispose();
            throw;
        }

        services.AddSingleton(modules);
        // The list keeps dependency order, so the hosted service enqueues start and stop jobs in
        // that order.
        services.AddHostedService<ModulusHosted>();

        serviceProvider.Dispose();

        void ConfigureModule(Type moduleType)
        {
            // Resolve the module type with its dependencies (constructor injection is enabled)
            var activated = services.GetActivatedServices();

            // Create an instance of the module
            var instance = serviceProvider.CreateInstance(moduleType, activated!)!;

            if (invokeConfigureServicesMethod)
            {
                // Sorting by IsOverride puts non-override methods first, so a non-virtual
                // ConfigureServices wins over an override when both exist.
                var method = instance.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .OrderBy(m => m.IsOverride())
                    .FirstOrDefault(m => m.Name is nameof(AppModule.ConfigureServices)
                    && (!m.IsVirtual || (m.IsVirtual && m.IsOverride())));

                if (method is not null)
                {
                    // Invoke the ConfigureServices method with the instance
                    serviceProvider.Invoke(method, instance, activated!);
                }
            }

            // Register the module instance as singleton
            services.AddSingleton(moduleType, instance);

            // Add the module instance to our list of initialized modules
            modules.Add(instance);
        }

        return services;
    }

    /// <summary>
    /// The collection itself and the instances registered so far: the arguments a module's
    /// constructor and ConfigureServices may take besides what the provider resolves.
    /// </summary>
    public static object[] GetActivatedServices(this IServiceCollection services)
        => [services, .. services.Where(e => !e.IsKeyedService && e.ImplementationInstance != null).Select(e => e.ImplementationInstance!)];

    public static void UseModules(this IApplicationBuilder app)
    {
        var logger = app.ApplicationServices.GetRequiredService<ILogger<AppModule>>();
        var servicesModules = app.ApplicationServices.GetRequiredService<AppModuleList>();
        // Modules are resolved back from the real container by type and re-sorted, so dependencies
        // come first.
        var modules = TopologicalSort(servicesModules.Select(e => e.GetType()).ToList()).Select(t => app.ApplicationServices.GetRequiredService(t)).ToList();
        foreach (var appModule in modules.OfType<AppModule>()) appModule.ServiceProvider = app.ApplicationServices;

        IEndpointRouteBuilder endpoints = null!;

        // Configure endpoints for all modules (routes)
        app.UseEndpoints(builder =>
        {
            // Every module except the last gets the endpoint builder as an extra argument here;
            // the last is configured outside UseEndpoints, so its middleware comes after the
            // endpoints, and gets the same builder.
            endpoints = builder;
            foreach (var module in modules.SkipLast(1))
            {
                ConfigureModule(module, [builder]).GetAwaiter().GetResult();
            }
        });

        if (modules.Count > 0) ConfigureModule(modules[^1], endpoints).GetAwaiter().GetResult();

        async Task ConfigureModule(object module, params object[] objects)
        {
            try
            {
                var method = module.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .OrderBy(m => m.IsOverride())
                    .FirstOrDefault(m => m.Name is nameof(AppModule.Configure)
                    && (!m.IsVirtual || (m.IsVirtual && m.IsOverride())));

                if (method is null)
                {
                    return;
                }

                if (method.IsAsync())
                {
                    await app.ApplicationServices.InvokeAsync(method, module, [.. objects, app]);
                }
                else
                {
                    app.ApplicationServices.Invoke(method, module, [.. objects, app]);
                }
            }
            catch (Exception ex)
            {
                // Logged here so a failing module is recorded before the exception reaches the
                // caller.
                logger.LogError(ex, ex.Message);

                throw;
            }
        }
    }

    /// <summary>
    /// This sorts modules based on dependency definitions.\n
    /// The sorting ensures modules initialize after their dependencies.
    /// </summary>
    /// <param name="modules">The list of modules</param>
    /// <returns>The result of the sorted list</returns>
    private static IEnumerable<Type> TopologicalSort(List<Type> modules)
    {
        var sorted = new List<Type>();
        var visiting = new HashSet<Type>();
        var visited = new HashSet<Type>();

        foreach (var module in modules)
        {
            Visit(module);
        }

        return sorted;

        // A pendency check
        bool Dependency(Type dependency) => modules.Contains(dependency);

        void Visit(Type module)
        {
            if (visited.Contains(module))
            {
                return;
            }

            // Meeting a module still on the visiting path means the dependency chain loops back to
            // itself.
            if (visiting.Contains(module))
            {
                throw new InvalidOperationException($"Circular dependency detected involving module {module.Name}");
            }

            visiting.Add(module);

            // Find attribute and visit dependencies first
            var customAttr = module.GetCustomAttribute<AppModuleAttribute>();
            var dependencyList = customAttr?.DependsOn ?? [];

            foreach (var depType in dependencyList.Where(Dependency))
            {
                Visit(depType);
            }

            visiting.Remove(module);
            visited.Add(module);
            // Added only after all its dependencies, so for A depends on B the result is [B, A].
            sorted.Add(module);
        }
    }
}
