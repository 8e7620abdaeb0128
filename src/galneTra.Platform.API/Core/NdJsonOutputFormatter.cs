using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace galneTra.Platform.API.Core;

/// <summary>
/// Writes an IAsyncEnumerable result as application/x-ndjson: one JSON value (the MVC JSON options) per line,
/// flushed as each item arrives, which is what the clients' streaming reader parses.
/// </summary>
internal class NdJsonOutputFormatter : TextOutputFormatter
{
    public NdJsonOutputFormatter()
    {
        SupportedMediaTypes.Add("application/x-ndjson");
        SupportedEncodings.Add(Encoding.UTF8);
    }

    protected override bool CanWriteType(Type? type) =>
        type is not null && type.GetInterfaces().Append(type).Any(e => e.IsGenericType && e.GetGenericTypeDefinition() == typeof(IAsyncEnumerable<>));

    public override async Task WriteResponseBodyAsync(OutputFormatterWriteContext context, Encoding selectedEncoding)
    {
        HttpContext httpContext = context.HttpContext;
        JsonSerializerOptions options = httpContext.RequestServices.GetRequiredService<IOptions<JsonOptions>>().Value.JsonSerializerOptions;

        await foreach (object? item in ((IAsyncEnumerable<object?>)context.Object!).WithCancellation(httpContext.RequestAborted))
        {
            await httpContext.Response.WriteAsync(JsonSerializer.Serialize(item, item?.GetType() ?? typeof(object), options) + "\n", selectedEncoding, httpContext.RequestAborted);
            await httpContext.Response.Body.FlushAsync(httpContext.RequestAborted);
        }
    }
}
