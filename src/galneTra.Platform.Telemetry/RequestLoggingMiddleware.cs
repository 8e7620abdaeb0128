using System.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Telemetry;

/// <summary>
/// Logs each request with its method, path, status code and duration (UseRequestLogger, in development).
/// </summary>
public class RequestLoggingMiddleware(RequestDelegate next, ILogger<RequestLoggingMiddleware> logger)
{
    public async Task Invoke(HttpContext context)
    {
        var stopwatch = Stopwatch.StartNew();
        // Logged once the response is sent: the exception handler sets a refused request's status after this returns.
        context.Response.OnCompleted(() =>
        {
            logger.LogInformation("{Method} {Path}{Query} => {StatusCode} in {Elapsed} ms",
                context.Request.Method, context.Request.Path, context.Request.QueryString,
                context.Response.StatusCode, stopwatch.ElapsedMilliseconds);
            return Task.CompletedTask;
        });
        await next(context);
    }
}
