/*
 * Adds conditional GET to controller results. For a GET action whose ObjectResult has a non-null
 * value and a 2xx status, it derives an ETag from the value and writes the ETag, Cache-Control and
 * Vary headers. It swaps the result for 304 Not Modified when If-None-Match matches. Actions
 * returning async sequences, endpoints whose ResponseCache has NoStore, and values of unrecognized
 * types are skipped.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using galneTra.Platform.Standard.Models.Entities;
using System.IO.Hashing;
using System.Text;
using System.Globalization;
using System.Text.Json;
using Microsoft.Net.Http.Headers;
using System.Reflection;
using System.ComponentModel;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.API.Core;

[Localizable(false)]
public sealed class HttpCacheResultFilter : IAsyncResultFilter
{
    /// <summary>
    /// Compact web-default settings used only by HashModel to produce hash input; this JSON is
    /// never sent to the client.
    /// </summary>
    private static readonly JsonSerializerOptions _modelHashOptions = new(JsonSerializerDefaults.Web)
    {
        WriteIndented = false
    };

    public async Task OnResultExecutionAsync(ResultExecutingContext context, ResultExecutionDelegate next)
    {
        if (IsCacheable(context) &&
            context.Result is ObjectResult result &&
            result.Value is { } value &&
            IsSuccessStatus(result))
        {
            string? etag = ComputeETag(value);
            if (etag is not null)
            {
                SetCacheHeaders(context.HttpContext.Response, etag);
                if (IsNotModified(context.HttpContext.Request, etag))
                {
                    context.Result = new StatusCodeResult(StatusCodes.Status304NotModified);
                    // next() still runs so the 304 result executes, and since the headers were set
                    // first, the 304 also carries the ETag.
                    await next();
                    return;
                }
            }
        }

        await next();
    }

    private static string? ComputeETag(object value)
    {
        // Entities combine Id and EditedOn ticks in hex, so any edit changes the tag without
        // hashing the body. A Model with an empty Id fails its arm and matches none of the later
        // ones. Unrecognized types return null and get no caching headers.
        return value switch
        {
            IRootEntity entity => QuoteETag($"{entity.Id:N}{entity.EditedOn.Ticks:x}"),
            IEnumerable<IRootEntity> entities => ComputeCollectionETag(entities),
            Model { Id.IsEmpty: false } model => model.EditedOn != default
                ? QuoteETag($"{model.Id}{model.EditedOn.Ticks:x}")
                : QuoteETag(HashModel(model)),
            string s => QuoteETag(Hash(s)),
            bool b => QuoteETag(b ? "1" : "0"),
            int or long or double or decimal => QuoteETag(Hash(Convert.ToString(value,
                CultureInfo.InvariantCulture)!)),
            _ => null
        };
    }

    /// <summary>
    /// Enumerates once, appending each entity's quoted tag plus a comma, then hashes the whole
    /// string; an empty sequence hashes "empty" rather than an empty string.
    /// </summary>
    private static string ComputeCollectionETag(IEnumerable<IRootEntity> entities)
    {
        var sb = new StringBuilder();

        int count = 0;
        foreach (var entity in entities)
        {
            sb.Append(ComputeETag(entity));
            sb.Append(',');
            count++;
        }

        if (count == 0)
        {
            sb.Append("empty");
        }

        return QuoteETag(Hash(sb.ToString()));
    }

    private static string Hash(string input)
    {
        // XxHash3 yields a 64-bit non-cryptographic hash, so the tag body is 16 lowercase hex
        // characters.
        byte[] hash = XxHash3.Hash(Encoding.UTF8.GetBytes(input));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    private static string HashModel(Model model)
    {
        return Hash(JsonSerializer.Serialize(model, model.GetType(), _modelHashOptions));
    }

    private static string QuoteETag(string raw) => $"\"{raw}\"";

    private static void SetCacheHeaders(HttpResponse response, string etag)
    {
        response.Headers[HeaderNames.ETag] = etag;
        // no-cache makes clients revalidate on each use, which sends the If-None-Match that
        // IsNotModified checks.
        response.Headers[HeaderNames.CacheControl] = "no-cache, must-revalidate";
        // Caches key stored copies by these request headers as well as by the URL.
        response.Headers[HeaderNames.Vary] = "Accept, Accept-Language";
    }

    /// <summary>
    /// Accepts several header values and comma-separated lists. "*" matches anything, and a W/
    /// prefix is stripped so weak tags compare with the strong one, e.g. W/"abc" matches "abc".
    /// </summary>
    private static bool IsNotModified(HttpRequest request, string etag)
    {
        if (!request.Headers.TryGetValue(HeaderNames.IfNoneMatch, out var ifNoneMatch))
        {
            return false;
        }

        foreach (string? value in ifNoneMatch)
        {
            if (value is null)
            {
                continue;
            }

            foreach (Range range in value.AsSpan().Split(','))
            {
                var tag = value.AsSpan()[range].Trim();
                if (tag.Equals("*", StringComparison.Ordinal))
                {
                    return true;
                }

                if (tag.StartsWith("W/", StringComparison.OrdinalIgnoreCase))
                {
                    tag = tag[2..];
                }

                if (tag.Equals(etag, StringComparison.Ordinal))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static bool IsSuccessStatus(ObjectResult result)
    {
        // A result with no explicit status code is treated as 200.
        int statusCode = result.StatusCode ?? StatusCodes.Status200OK;
        return statusCode is >= 200 and < 300;
    }

    private static bool IsCacheable(ResultExecutingContext context)
    {
        if (context.ActionDescriptor is not ControllerActionDescriptor controllerAction)
        {
            return false;
        }

        if (!HttpMethods.IsGet(context.HttpContext.Request.Method))
        {
            return false;
        }

        if (ContainsAsyncEnumerable(controllerAction.MethodInfo.ReturnType))
        {
            return false;
        }

        var endpoint = context.HttpContext.GetEndpoint();
        var responseCache = endpoint?.Metadata.GetMetadata<ResponseCacheAttribute>();
        var methodCache = controllerAction.MethodInfo.GetCustomAttribute<ResponseCacheAttribute>();
        var typeCache = controllerAction.ControllerTypeInfo.GetCustomAttribute<ResponseCacheAttribute>();
        // Endpoint metadata wins over the method attribute, which wins over the controller
        // attribute. Only NoStore = true disables the ETag, and no attribute at all allows it.
        var config = responseCache ?? methodCache ?? typeCache;

        return config is not { NoStore: true };
    }

    /// <summary>
    /// Unwraps Task, ValueTask and ActionResult recursively, e.g.
    /// Task&lt;ActionResult&lt;IAsyncEnumerable&lt;T&gt;&gt;&gt; gives true while
    /// Task&lt;List&lt;T&gt;&gt; gives false.
    /// </summary>
    private static bool ContainsAsyncEnumerable(Type type)
    {
        if (!type.IsGenericType)
        {
            return false;
        }

        var genericDef = type.GetGenericTypeDefinition();
        if (genericDef == typeof(IAsyncEnumerable<>))
        {
            return true;
        }

        if ((genericDef == typeof(Task<>) ||
             genericDef == typeof(ValueTask<>) ||
             genericDef == typeof(ActionResult<>)) &&
            ContainsAsyncEnumerable(type.GetGenericArguments()[0]))
        {
            return true;
        }

        return false;
    }
}
