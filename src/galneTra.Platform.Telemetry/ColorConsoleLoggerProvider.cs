/*
 * Creates and caches one color logger per category name, ignoring case. Every logger reads the
 * configuration through the provider's getter, so replacing the stored value in the change
 * callback updates all of them. Dispose clears the cache and stops listening for changes.
 */
namespace galneTra.Platform.Telemetry;

using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

[ProviderAlias("ColorConsole")]
public sealed class ColorConsoleLoggerProvider : ILoggerProvider
{
    readonly ConcurrentDictionary<string, ColorConsoleLogger> _loggers = new(StringComparer.OrdinalIgnoreCase);
    readonly IDisposable? _onChangeToken;
    ColorConsoleLoggerConfiguration _currentConfig;

    public ColorConsoleLoggerProvider(IOptionsMonitor<ColorConsoleLoggerConfiguration> config)
    {
        _currentConfig = config.CurrentValue;
        _onChangeToken = config.OnChange(updatedConfig => _currentConfig = updatedConfig);
    }

    ColorConsoleLoggerConfiguration GetCurrentConfig() => _currentConfig;

    public ILogger CreateLogger(string categoryName)
	{
        // Under concurrency the factory may run more than once, but only one logger is kept per
        // name.
        return _loggers.GetOrAdd(
            categoryName,
            name => new ColorConsoleLogger(name, GetCurrentConfig));
    }

	public void Dispose()
	{
        _loggers.Clear();
        _onChangeToken!.Dispose();
    }
}
