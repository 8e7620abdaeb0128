/*
 * Times the scope from construction to Dispose and reports the elapsed milliseconds as a metric.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.WPF.Shared.Telemetry;

public class TimeTracker : IDisposable
{
    private readonly string _name;
    private Stopwatch? _timer;

    public TimeTracker(string? name = null, [CallerMemberName] string? callerName = null)
    {
        // Name "Load" called from "OnOpen" gives "Load OnOpen"; no name gives "OnOpen".
        _name = (name + " " + callerName).Trim();
        _timer = new Stopwatch();
        _timer.Start();
    }

    public void Dispose()
    {
        _timer.Stop();
        this.TrackMetric(_name, _timer.ElapsedMilliseconds);
        _timer = default;
    }
}
