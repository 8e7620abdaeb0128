/*
 * Tags each request's Application Insights request item with the signed-in user's name, then
 * passes the request on unchanged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Http;
using galneTra.Platform.Standard.Extensions;
using Microsoft.Extensions.Logging;

namespace galneTra.Platform.Telemetry
{
	public class RequestTelemetryMiddleware
	{
		readonly RequestDelegate _next;

		public RequestTelemetryMiddleware(RequestDelegate next)
		{
			_next = next;
		}

		public async Task Invoke(HttpContext httpContext)
		{
			var requestTelemetry = httpContext.Features.Get<RequestTelemetry>();

			// The feature exists only when request tracking is active; otherwise nothing is
			// tagged. Anonymous users give a null name.
			if (requestTelemetry != null)
				requestTelemetry.Context.User.Id = httpContext.User.Identity?.Name;

			await _next.Invoke(httpContext);

			return;
		}
	}
}
