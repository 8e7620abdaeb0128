using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Telemetry;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace galneTra.Platform.Maintenance;

[DebuggerNonUserCode]
public class MaintenanceMiddleware
{
    private readonly ILogger<MaintenanceMiddleware> _logger;
    private readonly IMaintenanceService _maintenance;
    private readonly RequestDelegate _next;

    public MaintenanceMiddleware(
        RequestDelegate next, IMaintenanceService maintenance, ILogger<MaintenanceMiddleware> logger)
    {
        _next = next;
        _maintenance = maintenance;
        _logger = logger;
    }

    [DebuggerHidden]
    public async Task Invoke(HttpContext context)
    {
        // Once the host has begun stopping, every request is refused, whatever its method or
        // route.
        if (_maintenance.IsStopping)
        {
            var ex = Error.Maintenance;
            _logger.Warn(ex);
            throw ex;
        }

        // In read-only mode only POST requests are refused; other methods pass through.
        if (_maintenance.IsReadOnly && 
            !context.Request.Method.Equals("GET") && 
            context.Request.Method.Equals("POST"))
        {
            var controller = (string?)context.GetRouteData()
                .Values["Controller"];
            // Controllers whose route name starts with "Maintenance" (in any case: the routes are
            // snake_cased) stay reachable, so staff can still leave read-only mode. A missing route
            // value counts as non-maintenance and is refused.
            if (!(controller?.StartsWith("Maintenance", StringComparison.OrdinalIgnoreCase) ?? false))
            {
                var ex = Error.Maintenance;
                _logger.Warn(ex);
                throw ex;
            }
        }

        await _next.Invoke(context);
    }

}
