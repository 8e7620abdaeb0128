/*
 * Discovers module types in assemblies, builds each one through a temporary service provider, and
 * lets it register services before the module itself is registered. Later, UseModules calls each
 * module's Configure in priority order, and a hosted service runs StartAsync and StopAsync.
 * Assemblies that load during discovery are queued and scanned in later rounds.
 */
using galneTra.Platform.Modulus;
using galneTra.Platform.Standard.Extensions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading.Tasks;

namespace Microsoft.Extensions.DependencyInjection;

public static class ModulesExtensions
{
    /// <summary>
    /// Adds modules to the service collection from the specified assemblies.
    /// </summary>
    /// <param name="assemblies">The assemblies to resolve.</param>
    /// <param name="services">The service collection to add modules to.</param>
    /// <param name="objects">The objects to inject into the modules constructor.</param>
    public static IServiceCollection AddModules(this IServiceCollection services, IEnumerable<Assembly> assemblies = null, params object[] objects)
    {
        // This temporary provider builds modules and fills their constructor and method arguments;
        // it is rebuilt when the registrations change.
        var serviceProvider = services.BuildServiceProvider();
        var logger = serviceProvider.GetRequiredService<ILogger<AppModule>>();
        var env = serviceProvider.GetRequiredService<IHostEnvironment>();
        var modules = new AppModuleList();

        // A stack, so assemblies loaded later are popped first; with no list given, every assembly
        // in the default load context is scanned.
        var resolvedAssemblies = new ConcurrentStack<Assembly>(assemblies ?? AssemblyLoadContext.Default.Assemblies);
        // Queues assemblies loaded during discovery, for example by building a module, so the
        // outer loop scans them in another round.
        AssemblyLoadEventHandler onAssemblyLoad = (_, args) => { resolvedAssemblies.Push(args.LoadedAssembly); };
        AppDomain.CurrentDomain.AssemblyLoad += onAssemblyLoad;

        IEnumerable<Type> ResolveModules(Assembly assembly)
        {
            try
            {
                return from t in assembly.GetExportedTypes()
                       let c = t.GetCustomAttribute<AppModuleAttribute>()
                       where (c?.Ignore == false && (!env.IsDevelopment() || !c.SkipOnDev) || t.Name == "AppModule") && !t.IsAbstract
                       select t;
            }
            catch
            {
                // Assemblies whose exported types cannot be read add no modules and do not stop
                // discovery.
                return [];
            }
        }

        IEnumerable<Type> ResolveTypes()
        {
            while (!resolvedAssemblies.IsEmpty)
            {
                // TryPop can still fail if the stack was emptied after the check; the loop then
                // re-tests IsEmpty.
                if (!resolvedAssemblies.TryPop(out var assembly)) continue;
                if (assembly.IsDynamic) continue;

                foreach (var type in
                    from t in ResolveModules(assembly)
                    orderby t.GetCustomAttribute<AppModuleAttribute>()?.Priority ?? 0
                    select t)
                    yield return type;
            }
        }

        void AddModule(Type moduleType)
        {
            logger.LogInformation($"Adding module {moduleType.Name}.");

            // The result of GetActivatedServices is passed as extra arguments to both the
            // constructor and ConfigureServices.
            var scopedServices = services.GetActivatedServices();

            var module = serviceProvider.CreateInstance(moduleType, scopedServices);

            // Excludes base virtuals that are not overridden; non-overrides sort first, so a new
            // non-virtual ConfigureServices wins over an override. Only the first match is
            // invoked.
            var method = module.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .OrderBy(m => m.IsOverride())
                .FirstOrDefault(m => m.Name == "ConfigureServices" && (!m.IsVirtual || (m.IsVirtual && m.IsOverride())));

            if (method != null)
            {
                serviceProvider.Invoke(method, module, scopedServices);
            }

            // Register the module in the service collection.
            services.AddSingleton(moduleType, module);

            // Add the module to the list of modules.
            modules.Add(module);
        }

        // The outer orderby reads the whole of ResolveTypes before sorting, so one round drains
        // the stack and sorts every module found by priority. Assemblies loaded while those
        // modules are added start the next round.
        while (!resolvedAssemblies.IsEmpty)
        {
            var types = from t in ResolveTypes()
                        orderby t.GetCustomAttribute<AppModuleAttribute>()?.Priority ?? 0
                        select t;

            foreach (var type in types)
            {
                try
                {
                    AddModule(type);
                }
                catch (InvalidOperationException)
                {
                    // Rebuilds the provider from the current registrations, which now include
                    // earlier modules' services, then retries once; a second failure propagates.
                    serviceProvider.Dispose();

                    serviceProvider = services.BuildServiceProvider();
                    AddModule(type);
                }
            }
        }

        AppDomain.CurrentDomain.AssemblyLoad -= onAssemblyLoad;

        // Modules are in registration order: by priority within each round, with rounds in
        // sequence.
        services.AddSingleton(modules);

        services.AddHostedService<ModulusHosted>();

        // Only the temporary provider is disposed; the application builds its own provider from
        // these registrations.
        serviceProvider.Dispose();

        return services;
    }

    /// <summary>
    /// Use modules in the application builder.
    /// </summary>
    /// <param name="app"> The application builder. </param>
    public static void UseModules(this IApplicationBuilder app)
    {
        var logger = app.ApplicationServices.GetRequiredService<ILogger<AppModule>>();

        // Sorts again by priority, so modules from different rounds interleave here. For example,
        // A(0) from round 2 comes before B(5) from round 1.
        var modules = app.ApplicationServices.GetRequiredService<AppModuleList>()
            .OrderBy(e => e.GetType().GetCustomAttribute<AppModuleAttribute>()?.Priority ?? 0).ToList();

        async Task Invoke(object module, object[] objects)
        {
            try
            {
                var method = module.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .OrderBy(m => m.IsOverride())
                    .FirstOrDefault(m => m.Name == "Configure" && (!m.IsVirtual || (m.IsVirtual && m.IsOverride())));

                if (method == null) return;

                if (method.IsAsync())
                {
                    // The application builder is appended, so a Configure overload asking for
                    // IApplicationBuilder can receive it alongside the endpoint builder.
                    await app.ApplicationServices.InvokeAsync(method, module, objects.Concat([app]).ToArray());
                }
                else
                {
                    app.ApplicationServices.Invoke(method, module, objects.Concat([app]).ToArray());
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, e.Message);
                // The error is logged before it is rethrown, so it is recorded even if the caller
                // drops the exception.
                throw;
            }
        }

        IEndpointRouteBuilder endpoints = null;

        void AddRoutes(IEndpointRouteBuilder builder)
        {
            // All modules except the last are configured inside UseEndpoints. For modules A(0),
            // B(5) and C(10), A and B are configured here, and C afterwards, so its middleware
            // comes after the endpoints; it still gets the same endpoint builder. With an empty
            // list, nothing is configured.
            endpoints = builder;
            foreach (var m in modules.SkipLast(1))
            {
                Invoke(m, [builder]).GetAwaiter().GetResult();
            }
        }

        app.UseRouting();
        app.UseEndpoints(AddRoutes);

        if (modules.Count > 0) Invoke(modules[^1], [endpoints]).GetAwaiter().GetResult();
    }
}
