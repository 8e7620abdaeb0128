/*
 * Binds strongly typed setting classes from configuration, using the section named by each type's
 * SettingAttribute or the root when no section is given. MapSettings registers each type that
 * TypesRegistry lists under "Settings" as a singleton. Each singleton is bound when it is first
 * resolved and can also be resolved through up to two of its base types. AddDbConfiguration adds
 * the database source, reading connection strings from the sources added before it.
 * ConnectionStrings reads the connection-strings section and applies optional overrides.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;
using System.Linq;
using System.Reflection;

namespace galneTra.Platform.Configs;


/// <summary>
/// helper methods
/// </summary>
public static class Extensions
{
    public static TSetting? GetSetting<TSetting>(this IConfiguration configuration)
    {
        try
        {
            ArgumentNullException.ThrowIfNull(configuration);

            // Activator.CreateInstance requires TSetting to have a parameterless constructor; any
            // failure in this method calls Debugger.Break and is then rethrown.
            TSetting setting = Activator.CreateInstance<TSetting>();

            var configSection = typeof(TSetting).GetCustomAttribute<SettingAttribute>()?.ConfigSection;

            if (configSection.IsEmpty())
            {
                configuration.Bind(setting);
            }
            else
            {
                configuration.GetSection(configSection).Bind(setting);
            }

            return setting;
        }
        catch
        {
            System.Diagnostics.Debugger.Break();
            throw;
        }
    }


    /// <summary>
    /// registered as singleton
    /// default implementation of IConfigurationProvider
    /// this is an alternative provider for different configuration way
    /// </summary>
    /// <param name="builder"></param>
    /// <returns></returns>
    public static IConfigurationBuilder AddDbConfiguration(this IConfigurationBuilder builder)
    {
        try
        {
            // builder.Build() takes a snapshot of the sources added so far, so the connection
            // strings must come from sources added before this call. On failure the error goes to
            // stderr and the builder is returned without the source.
            builder.Add(new DbConfigurationSource(builder.Build()));

        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
        }

        return builder;
    }


    /// <summary>
    /// setting registrations to DI container forcontrollers, services,...
    /// settings app value entites/configuration items to be read from
    /// json config
    /// </summary>
    /// <param name="services"></param>
    /// <returns></returns>
    public static IServiceCollection MapSettings(this IServiceCollection services, Action<IServiceProvider, object?>? onSettingActivated = null)
    {
        // Each type is added with TryAdd, so an existing registration for the same type is kept.
        var settingsTypes = TypesRegistry.GetTypes("Settings");

        foreach (var settingType in settingsTypes)
        {
            try
            {
                var configSection = settingType.GetCustomAttribute<SettingAttribute>()?.ConfigSection;

                // The factory runs on first resolution: it binds a new instance, passes it to
                // onSettingActivated, and the container then reuses that instance.
                services.TryAddSingleton(settingType, provider =>
                {
                    try
                    {
                        var config = provider.GetRequiredService<IConfiguration>();
                        var setting = Activator.CreateInstance(settingType);

                        if (configSection.IsEmpty())
                        {
                            config?.Bind(setting);
                        }
                        else
                        {
                            config?.GetSection(configSection).Bind(setting);
                        }

                        onSettingActivated?.Invoke(provider, setting);
                        return setting!;
                    }
                    catch (Exception ex) { Console.Error.WriteLine(ex); throw; }
                });

                // Base types other than object, ValueType and SettingBase resolve to the same
                // instance. For example, with FooSetting : DbSetting : SettingBase, resolving
                // DbSetting returns the FooSetting singleton. Because of TryAdd, the first setting
                // type processed claims a shared base.
                var baseType = settingType.BaseType;

                if (baseType != null && baseType.FullName != "System.Object" && baseType.FullName != "System.ValueType" && baseType.Name != "SettingBase")
                {
                    services.TryAddSingleton(baseType, provider => provider.GetRequiredService(settingType));

                    var baseBaseType = baseType.BaseType;

                    if (baseBaseType != null && baseBaseType.FullName != "System.Object" && baseBaseType.FullName != "System.ValueType" && baseBaseType.Name != "SettingBase")
                    {
                        services.TryAddSingleton(baseBaseType, provider => provider.GetRequiredService(settingType));
                    }
                }
            }
            catch (Exception ex)
            {
                // A type that fails is logged and skipped, and the remaining types still register.
                Console.Error.WriteLine(ex);
            }
        }

        return services;
    }


    public static ConnectionStringsSetting ConnectionStrings(this IConfiguration configuration, DbLocation? store = default, string? migrationAssemblyName = null)
    {
        // Without a configuration, one is built from the command-line arguments with "--" entries
        // removed.
        configuration ??= new ConfigurationBuilder().AddCommandLine(Environment.GetCommandLineArgs().Where(a => a != "--").ToArray()).Build();

        // ConnectionStringsSetting must have a SettingAttribute with a section; otherwise an
        // ArgumentNullException is thrown.
        var configSection = typeof(ConnectionStringsSetting).GetCustomAttribute<SettingAttribute>()?.ConfigSection ?? throw new ArgumentNullException(nameof(ConnectionStringsSetting));

        // If the section is missing or empty, a default instance is returned.
        var connectionStrings = configuration.GetSection(configSection).Get<ConnectionStringsSetting>() ?? new ConnectionStringsSetting();

        // Each override replaces the bound value only when NotEmpty reports one; otherwise the
        // configured value is kept.
        if (store.NotEmpty())
        {
            connectionStrings.Store = store;
        }

        if (migrationAssemblyName.NotEmpty())
        {
            connectionStrings.MigrationAssemblyName = migrationAssemblyName;
        }

        return connectionStrings;
    }
}
