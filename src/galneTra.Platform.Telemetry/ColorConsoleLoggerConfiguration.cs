/*
 * Sets the color logger's event id filter (zero passes all) and its level-to-color map, which by
 * default enables only Information, in green.
 */
namespace galneTra.Platform.Telemetry;

using Microsoft.Extensions.Logging;

public class ColorConsoleLoggerConfiguration
{
    public int EventId { get; set; } 

    public Dictionary<LogLevel, ConsoleColor> LogLevels { get; set; } = new()
    {
    	[LogLevel.Information] = ConsoleColor.Green
	};
}
