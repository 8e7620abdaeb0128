/*
 * Handles a request's unhandled exception: it logs the exception and maps it to an Error. It then
 * writes that Error as JSON with the request method and path as the instance, and the stack trace
 * removed. The response status comes from the Error, or is 500 when the Error has none.
 */
namespace galneTra.Platform.Telemetry;

using System.Net;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public class DefaultExceptionHandler(ILogger<DefaultExceptionHandler> logger) : IExceptionHandler
{
    public async ValueTask<bool> TryHandleAsync(HttpContext httpContext, Exception exception, CancellationToken cancellationToken)
    {
        logger.LogError(exception, exception.Message);

        var details = exception.Error();

        httpContext.Response.StatusCode = (int?)details.Status ?? (int)HttpStatusCode.InternalServerError;

        details.Instance = $"{httpContext.Request.Method} {httpContext.Request.Path}";
        details.StackTrace = null;

        await httpContext.Response.WriteAsJsonAsync(details, cancellationToken);

        // Returning true marks the exception as handled, so no later handler runs.
        return true;
    }
}
