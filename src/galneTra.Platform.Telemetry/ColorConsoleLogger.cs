/*
 * Writes log entries to the console in colors looked up by log level. It reads the configuration
 * through the supplied function on every call, so replaced settings take effect without recreating
 * the logger. A level is enabled only when the configuration maps it to a color. An entry prints
 * only when the configured event id is zero or equals the entry's id. Each entry shows a colored
 * header, then the last dotted segment of the category, then the message, and for exceptions the
 * innermost message and stack trace on the error stream.
 */
namespace galneTra.Platform.Telemetry;

using Standard.Extensions;
using Microsoft.Extensions.Logging;

public sealed class ColorConsoleLogger : ILogger
{
	 /// <summary>
	 /// Called on each check instead of cached, so the logger sees whatever configuration its
	 /// provider currently holds.
	 /// </summary>
	 readonly Func<ColorConsoleLoggerConfiguration> _getCurrentConfig;
	 readonly string _name;
	 static readonly object _consoleLock = new();

	public ColorConsoleLogger(string name, Func<ColorConsoleLoggerConfiguration> getCurrentConfig)
	{
		(_name, _getCurrentConfig) = (name, getCurrentConfig);
	}

	public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

	public bool IsEnabled(LogLevel logLevel)
	{
		return _getCurrentConfig().LogLevels.ContainsKey(logLevel);
	}

	public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
	{
		if (!IsEnabled(logLevel))
		{
			return;
		}

		var config = _getCurrentConfig();

		if (config.EventId == 0 || config.EventId == eventId.Id)
		{
			// Keeps each logger's color changes and lines together when loggers are called from
			// several threads.
			lock (_consoleLock)
			{
				// Saved so the console color can be restored after both the header and the
				// message.
				var foregroundColor = Console.ForegroundColor;

				Console.ForegroundColor = config.LogLevels[logLevel];
				Console.WriteLine($"[{eventId.Id,2}: {logLevel,-12}]");
				Console.ForegroundColor = foregroundColor;

				if (!_name.EndsWith(".RequestLoggingMiddleware"))
				{
					Console.Write($"     {_name.Split('.').LastOrDefault()} - ");
				}
				else
				{
					Console.Write("     ");
				}

				Console.ForegroundColor = config.LogLevels[logLevel];
				Console.Write(formatter(state, exception) ?? "");

				if (exception is not null)
				{
					Console.ForegroundColor = ConsoleColor.Red;

					var error = Console.Error;

					error.WriteLine();
					error.WriteLine();
					error.WriteLine(exception.InnerMost().Message);
					error.WriteLine();
					error.WriteLine();
					error.WriteLine(exception.StackTrace);
				}

				Console.ForegroundColor = foregroundColor;
				Console.WriteLine();
				Console.WriteLine();
			}
		}
	}
}
