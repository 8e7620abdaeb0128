using galneTra.Platform.Configs;
using galneTra.Platform.Standard.Extensions;
using Microsoft.Azure.Functions.Worker;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace galneTra.Platform.Serverless;
//*****************************************************************************
/// <summary>
/// Provides configuration and dependency injection extensions specific to Azure Functions workers.
/// </summary>
/// <remarks>This class contains utility methods used to integrate Azure Functions-specific services,
/// configuration, or behaviors into an application's service container. It is intended for use in Azure Functions
/// projects and may not be suitable for non-Azure Functions scenarios.</remarks>
public static class Extensions
{
    //*************************************************************************
    /// <summary>
    /// Configures Azure Functions environment configuration providers and registers the <see cref="IConfiguration"/>
    /// instance in the service collection of an isolated Azure Functions app.
    /// The values read from host.json, local.settings.json, Azure App Configuration (outside development),
    /// environment variables and user secrets (development only) are copied into the existing configuration.
    /// </summary>
    /// <remarks>The files are read relative to the path of the function's assembly or, when that is not
    /// available, the current working directory.</remarks>
    public static IServiceCollection AddFunctionSettings(this IServiceCollection services, string? userSecretsId = null)
    {
        // First throws when no IConfiguration is registered; if the registration has no instance,
        // a temporary provider is built only to resolve it, so the host must have registered one
        // beforehand.
        var config =
            (IConfiguration?)services.First(e => e.ServiceType == typeof(IConfiguration)).ImplementationInstance ??
                         services.BuildServiceProvider().GetRequiredService<IConfiguration>();

        // The factory runs once, on first resolution, so the files and stores are read then rather
        // than at registration time.
        services.AddSingleton<IConfiguration>(provider =>
        {
            // FunctionContext is usually absent from the root provider, so the working directory
            // is the common fallback.
            var basePath = provider.GetService<FunctionContext>()?.FunctionDefinition.PathToAssembly
                ?? Directory.GetCurrentDirectory();

            var configBuilder = new ConfigurationBuilder()
                .SetBasePath(basePath)
                .AddJsonFile("host.json", optional: true, reloadOnChange: false)
                .AddJsonFile("local.settings.json", optional: true, reloadOnChange: false);

            var appConfigName = Environment.GetEnvironmentVariable("ASPNETCORE_APP_CONFIG");
            // App Configuration is added only outside development and only when the variable is
            // set; it is not optional, so an unreachable store makes resolution fail.
            if (!IsDevelopment() && !appConfigName.IsEmpty())
            {
                configBuilder.AddAzureAppConfiguration(appConfigName!, optional: false);
            }
            
            configBuilder.AddEnvironmentVariables();
            // Compared case-insensitively against the AZURE_FUNCTIONS_ENVIRONMENT variable; when
            // it is unset, this is not development.
            if(IsDevelopment())
            {
                // Without an explicit id, the secrets id is taken from the entry assembly's
                // attribute.
                if (userSecretsId == null)
                {
                    configBuilder.AddUserSecrets(Assembly.GetEntryAssembly()!, optional: true);
                }
                else
                {
                    configBuilder.AddUserSecrets(userSecretsId);
                }
            }
            // Every merged key is copied into the existing configuration, so sources added later
            // override earlier ones and overwrite any value already there with the same key.
            foreach (var (key, value) in configBuilder.Build().AsEnumerable(makePathsRelative: true))
            {
                config![key!] = value;
            }

            return config;
        });

        // Mapping is registered after the replacement, so typed settings see the merged values.
        services.MapSettings();

        return services;
    }

    //*************************************************************************
    internal static bool IsDevelopment() =>  
        Microsoft.Extensions.Hosting.Environments.Development.Equals(
            Environment.GetEnvironmentVariable("AZURE_FUNCTIONS_ENVIRONMENT"), StringComparison.OrdinalIgnoreCase);

    //*************************************************************************
}
