/*
 * Registers the color console provider with logging, either alone or with a delegate that
 * configures its options.
 */
namespace galneTra.Platform.Telemetry;

using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

/// <summary>
/// Extension methods for the ColorConsoleLogger
/// </summary>
public static class ColorConsoleLoggerExtensions
{
    /// <summary>
    /// Add a console logger named 'ColorConsole' to the factory.
    /// </summary>
    public static ILoggingBuilder AddColorConsoleLogger(this ILoggingBuilder builder)
    {
        builder.AddConfiguration();

        // TryAddEnumerable skips a provider type that is already registered, so calling this twice
        // still adds one provider.
        builder.Services.TryAddEnumerable(ServiceDescriptor
            .Singleton<ILoggerProvider, ColorConsoleLoggerProvider>());

        // Binds ColorConsoleLoggerConfiguration from the provider's logging configuration section,
        // which the provider then reads through IOptionsMonitor.
        LoggerProviderOptions.RegisterProviderOptions
            <ColorConsoleLoggerConfiguration, ColorConsoleLoggerProvider>(builder.Services);

        return builder;
    }

    public static ILoggingBuilder AddColorConsoleLogger(
        this ILoggingBuilder builder,
        Action<ColorConsoleLoggerConfiguration> configure)
    {
        builder.AddColorConsoleLogger();
        // Registered after the configuration binding, so values set by the delegate override
        // values from configuration.
        builder.Services.Configure(configure);

        return builder;
    }
}
