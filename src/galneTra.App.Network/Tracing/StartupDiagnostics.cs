/*
 * Measures startup phases and reports each one as an ActivitySource span, a Meter histogram entry
 * and a timestamped log line that is printed and buffered. Initialize must run first, because it
 * sets the report path and restarts the shared total stopwatch whose reading fills each log line's
 * elapsed column. Phases are timed through the TimePhase methods or a BeginPhase scope, and all of
 * them report through RecordPhase. RecordTotalStartup stops the total stopwatch, records it and
 * writes the buffered lines to startup-timing.log in the application's base directory.
 */
using System.Diagnostics;
using System.Diagnostics.Metrics;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.Extensions.Logging;

namespace galneTra.App.Network.Tracing;

/// <summary>
/// Provides startup timing and diagnostics for the galneTra application.
/// Uses System.Diagnostics.Activity for distributed tracing and Metrics for performance counters.
/// </summary>
public static class StartupDiagnostics
{
    /// <summary>
    /// StartActivity returns null when no listener is subscribed, and the using declarations and
    /// null-conditional dispose accept that.
    /// </summary>
    public static readonly ActivitySource ActivitySource = new("galneTra.App.Startup", "1.0.0");
    public static readonly Meter Meter = new("galneTra.App.Startup", "1.0.0");
    
    private static readonly Histogram<double> _startupPhaseHistogram = Meter.CreateHistogram<double>(
        "galnetra.app.startup.phase.duration",
        unit: "ms",
        description: "Duration of each startup phase in milliseconds");
    
    private static readonly Histogram<double> _totalStartupHistogram = Meter.CreateHistogram<double>(
        "galnetra.app.startup.total.duration",
        unit: "ms",
        description: "Total application startup duration in milliseconds");

    /// <summary>
    /// Before Initialize restarts it, this stopwatch has not run, so the elapsed column shows 0.
    /// </summary>
    private static readonly Stopwatch _totalStartupWatch = new();
    private static readonly List<string> _logLines = new();
    private static string? _logFilePath;

    /// <summary>
    /// Initializes the startup diagnostics. Call this at the very beginning of Program.Main.
    /// </summary>
    public static void Initialize()
    {
        // Without this path, WriteLogFile's write throws on the null path, and it catches the
        // error and prints it instead.
        _logFilePath = Path.Combine(AppContext.BaseDirectory, "startup-timing.log");
        _totalStartupWatch.Restart();
        // Clearing the buffer makes a repeated Initialize start a fresh report.
        _logLines.Clear();
        
        Log("Startup", "Application startup initiated");
    }

    /// <summary>
    /// Records the total startup time. Call this after the app has fully started.
    /// </summary>
    public static void RecordTotalStartup()
    {
        _totalStartupWatch.Stop();
        var totalMs = _totalStartupWatch.ElapsedMilliseconds;
        // The long millisecond count is widened to double for the histogram.
        _totalStartupHistogram.Record(totalMs);
        Log("Startup", $"Total application startup completed in {totalMs:N0} ms");
        WriteLogFile();
    }

    /// <summary>
    /// Times an async operation and records it as a startup phase.
    /// </summary>
    public static async Task<T> TimePhaseAsync<T>(string phaseName, Func<Task<T>> action, bool logOnStart = true)
    {
        if (logOnStart)
        {
            Log(phaseName, "Starting phase: " + phaseName);
        }

        // The span and stopwatch start after the start log line, so the measured time covers only
        // the action.
        using var activity = ActivitySource.StartActivity(phaseName, ActivityKind.Internal);
        var stopwatch = Stopwatch.StartNew();
        
        try
        {
            var result = await action();
            stopwatch.Stop();
            RecordPhase(phaseName, stopwatch.ElapsedMilliseconds, success: true);
            return result;
        }
        catch (Exception ex)
        {
            stopwatch.Stop();
            RecordPhase(phaseName, stopwatch.ElapsedMilliseconds, success: false, ex: ex);
            // The failure is recorded first, then rethrown with its original stack.
            throw;
        }
    }

    /// <summary>
    /// Times an async operation (without return value) and records it as a startup phase.
    /// </summary>
    public static async Task TimePhaseAsync(string phaseName, Func<Task> action, bool logOnStart = true)
    {
        // Wrapping the action to return a dummy bool lets it share the generic overload's timing
        // and recording.
        await TimePhaseAsync(phaseName, async () =>
        {
            await action();
            return true;
        }, logOnStart);
    }

    /// <summary>
    /// Times a synchronous operation and records it as a startup phase.
    /// </summary>
    public static T TimePhase<T>(string phaseName, Func<T> action, bool logOnStart = true)
    {
        if (logOnStart)
        {
            Log(phaseName, "Starting phase: " + phaseName);
        }

        using var activity = ActivitySource.StartActivity(phaseName, ActivityKind.Internal);
        var stopwatch = Stopwatch.StartNew();
        
        try
        {
            var result = action();
            stopwatch.Stop();
            RecordPhase(phaseName, stopwatch.ElapsedMilliseconds, success: true);
            return result;
        }
        catch (Exception ex)
        {
            stopwatch.Stop();
            RecordPhase(phaseName, stopwatch.ElapsedMilliseconds, success: false, ex: ex);
            throw;
        }
    }

    private static void RecordPhase(string phaseName, long elapsedMs, bool success, Exception? ex = null)
    {
        _startupPhaseHistogram.Record(elapsedMs, 
            new KeyValuePair<string, object?>("phase", phaseName),
            new KeyValuePair<string, object?>("success", success));
        
        if (success)
        {
            // For example, 1500 ms gets the " [SLOW]" marker, while exactly 1000 ms does not.
            var threshold = elapsedMs > 1000 ? " [SLOW]" : "";
            Log(phaseName, $"Phase '{phaseName}' completed in {elapsedMs:N0} ms{threshold}");
        }
        else
        {
            Log(phaseName, $"Phase '{phaseName}' FAILED after {elapsedMs:N0} ms: {ex?.Message}", isError: true);
        }
    }

    private static void Log(string phase, string message, bool isError = false)
    {
        var timestamp = DateTime.UtcNow.ToString("HH:mm:ss.fff");
        var elapsed = _totalStartupWatch.ElapsedMilliseconds;
        var level = isError ? "ERROR" : "INFO";
        
        // For example, a line reads "[08:15:02.417] [ 1,234ms] [INFO] [Startup:Config] ...", where
        // the elapsed value is grouped and right-aligned to six characters.
        var logLine = $"[{timestamp}] [{elapsed,6:N0}ms] [{level}] [Startup:{phase}] {message}";
        
        // Write to console
        Console.WriteLine(logLine);
        
        // Buffer for file write
        _logLines.Add(logLine);
    }

    private static void WriteLogFile()
    {
        try
        {
            var content = new List<string>
            {
                "=== galneTra Startup Timing Report ===",
                $"Generated: {DateTime.UtcNow:yyyy-MM-dd HH:mm:ss} UTC",
                $"Total Startup Time: {_totalStartupWatch.ElapsedMilliseconds:N0} ms",
                "",
                "=== Detailed Log ==="
            };
            content.AddRange(_logLines);
            content.Add("");
            content.Add("=== End of Report ===");
            
            // Each call overwrites any earlier report at the same path.
            File.WriteAllLines(_logFilePath!, content);
            Console.WriteLine($"[Startup Diagnostics] Log written to: {_logFilePath}");
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[Startup Diagnostics] Failed to write log file: {ex.Message}");
        }
    }

    /// <summary>
    /// Creates a scope for timing a block of code with automatic cleanup.
    /// </summary>
    public static IDisposable BeginPhase(string phaseName)
    {
        Log(phaseName, "Starting phase: " + phaseName);
        // The stopwatch starts just before the scope opens its span, and Dispose ends both.
        return new PhaseScope(phaseName, Stopwatch.StartNew());
    }

    private sealed class PhaseScope : IDisposable
    {
        private readonly string _phaseName;
        private readonly Stopwatch _stopwatch;
        private readonly Activity? _activity;

        public PhaseScope(string phaseName, Stopwatch stopwatch)
        {
            _phaseName = phaseName;
            _stopwatch = stopwatch;
            _activity = ActivitySource.StartActivity(phaseName, ActivityKind.Internal);
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            _activity?.Dispose();
            // The scope always records success, so an exception thrown inside its using block is
            // still logged as a completed phase.
            RecordPhase(_phaseName, _stopwatch.ElapsedMilliseconds, success: true);
        }
    }
}
