/*
 * These tests cover module handling. AddModules takes the types registered under the "Modules"
 * category and calls ConfigureServices on each module after the modules it depends on, and it
 * rejects a dependency cycle. UseModules passes the endpoint route builder to the last module in
 * the AppModuleList. A module with an explicit static constructor can still be created through the
 * service provider. Each RecordingModule adds its type name to a shared static list, so the order
 * of those calls can be checked.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace galneTra.Tests.Standard;

public class ModulesTests
{
    /// <summary>
    /// This list is static and shared by every RecordingModule, so it collects ConfigureServices
    /// calls from every AddModules call made in this class.
    /// </summary>
    public static readonly List<string> Configured = [];

    public abstract class RecordingModule : AppModule
    {
        public override void ConfigureServices(IServiceCollection services) => Configured.Add(GetType().Name);
    }

    /// <summary>
    /// The types are declared out of dependency order, and each lists its dependencies in the
    /// attribute.
    /// </summary>
    [AppModule([typeof(Second)])] public class Third : RecordingModule;
    [AppModule] public class First : RecordingModule;
    [AppModule([typeof(First)])] public class Second : RecordingModule;
    /// <summary>
    /// LoopA and LoopB each depend on the other, which forms a cycle.
    /// </summary>
    [AppModule([typeof(LoopB)])] public class LoopA : RecordingModule;
    [AppModule([typeof(LoopA)])] public class LoopB : RecordingModule;
    [AppModule] public class Initialized : RecordingModule { static Initialized() { } public Initialized() { } }

    private sealed class Environment : IHostEnvironment
    {
        public string EnvironmentName { get; set; } = Environments.Production;
        public string ApplicationName { get; set; } = "tests";
        public string ContentRootPath { get; set; } = AppContext.BaseDirectory;
        public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
    }

    /// <summary>
    /// Each call builds a new collection with logging and a production host environment.
    /// </summary>
    private static IServiceCollection Services() => new ServiceCollection().AddLogging().AddSingleton<IHostEnvironment>(new Environment());

    [Fact]
    public void Modules_are_configured_after_what_they_depend_on_and_a_cycle_is_refused()
    {
        // The types are registered as Third, First, Second, yet the expected order is First,
        // Second, Third, so AddModules sorts them by dependency.
        TypesRegistry.AddCategory("Modules", typeof(Third), typeof(First), typeof(Second));
        var services = Services().AddModules();

        Assert.Equal(["First", "Second", "Third"], Configured);
        // The resulting AppModuleList holds all three modules.
        Assert.Equal(3, services.BuildServiceProvider().GetRequiredService<AppModuleList>().Count());

        TypesRegistry.AddCategory("Modules", typeof(LoopA), typeof(LoopB));
        // Because of the cycle, the second AddModules call throws instead of configuring the
        // modules.
        var error = Assert.Throws<InvalidOperationException>(() => Services().AddModules());
        Assert.Contains("Circular dependency", error.Message);
    }

    public class Routed : AppModule
    {
        public IEndpointRouteBuilder? Endpoints;
        public override void Configure(IApplicationBuilder app, IEndpointRouteBuilder endpoints) => Endpoints = endpoints;
    }

    [Fact]
    public void The_last_module_is_configured_with_the_endpoints_too()
    {
        // The server's web host hands UseModules a plain application builder.
        var routed = new Routed();
        // The list is built with First and then routed, so routed comes last, and both instances
        // are also registered as singletons.
        var app = new ApplicationBuilder(Services().AddRouting()
            .AddSingleton(new AppModuleList().Add(new First()).Add(routed)).AddSingleton(new First()).AddSingleton(routed).BuildServiceProvider());

        app.UseRouting();
        // UseModules runs after UseRouting.
        app.UseModules();

        // Endpoints is set only when Configure receives the route builder.
        Assert.NotNull(routed.Endpoints);
    }

    [Fact]
    public void A_module_with_a_static_constructor_is_created_through_its_public_constructor()
    {
        using var provider = Services().BuildServiceProvider();
        Assert.IsType<Initialized>(provider.CreateInstance(typeof(Initialized)));
    }
}
