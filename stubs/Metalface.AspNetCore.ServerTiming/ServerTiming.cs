// Stand-in for the Metalface.AspNetCore.ServerTiming package: a per-request recorder of timed steps and a
// middleware that writes them, with the whole request's time, into the Server-Timing response header.
using System.Diagnostics;
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Metalface.AspNetCore.ServerTiming;

/// <summary>Times named steps of the current request.</summary>
public interface IServerTimingRecorder
{
    void BeginRecord(string metricName);
    void EndRecord();
}

internal sealed class ServerTimingRecorder : IServerTimingRecorder
{
    readonly Stack<(string Name, long Start)> _open = new();
    internal readonly List<(string Name, double Milliseconds)> Metrics = [];

    public void BeginRecord(string metricName) => _open.Push((metricName, Stopwatch.GetTimestamp()));

    public void EndRecord()
    {
        if (_open.TryPop(out var m))
            Metrics.Add((m.Name, Stopwatch.GetElapsedTime(m.Start).TotalMilliseconds));
    }

    internal string Header(double totalMilliseconds) =>
        string.Join(", ", Metrics.Append((Name: "total", Milliseconds: totalMilliseconds))
            .Select(m => string.Create(CultureInfo.InvariantCulture, $"{Token(m.Name)};dur={m.Milliseconds:0.###}")));

    // Metric names must be HTTP tokens: anything else becomes '_'.
    static string Token(string name) =>
        new(name.Select(c => char.IsAsciiLetterOrDigit(c) || "!#$%&'*+-.^_`|~".Contains(c) ? c : '_').ToArray());
}

public static class ServerTimingExtensions
{
    public static IServiceCollection AddServerTiming(this IServiceCollection services) =>
        services.AddScoped<IServerTimingRecorder, ServerTimingRecorder>();

    public static IApplicationBuilder UseServerTiming(this IApplicationBuilder app) =>
        app.Use(async (context, next) =>
        {
            var start = Stopwatch.GetTimestamp();
            var recorder = (ServerTimingRecorder)context.RequestServices.GetRequiredService<IServerTimingRecorder>();
            context.Response.OnStarting(() =>
            {
                context.Response.Headers["Server-Timing"] = recorder.Header(Stopwatch.GetElapsedTime(start).TotalMilliseconds);
                return Task.CompletedTask;
            });
            await next(context);
        });
}
