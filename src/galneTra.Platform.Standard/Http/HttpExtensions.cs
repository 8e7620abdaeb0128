/*
 * Helpers that turn HTTP outcomes into booleans, parsed values or thrown Error objects, on both
 * the client side (HttpResponseMessage) and the server side (IActionResult). EnsureSuccess checks
 * a response with IsSuccess and sends failures to Throw, which builds an Error from a problem+json
 * body or from the framework's own status exception. The generic EnsureSuccess also picks how to
 * read a successful body: a Location header, raw text, or JSON, in that order. The As and IsOk
 * overloads pull values and success flags out of controller results, and Error maps a result back
 * to an Error.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Http;

[DebuggerNonUserCode]
public static class HttpExtensions
{
    /// <summary>
    /// Every code here except NotModified is already 2xx, so this list only widens success to
    /// include 304.
    /// </summary>
    private static readonly HttpStatusCode[] _successStatusCodes =
    [
        HttpStatusCode.OK, HttpStatusCode.Created, HttpStatusCode.Accepted, HttpStatusCode.NoContent,
        HttpStatusCode.PartialContent, HttpStatusCode.NotModified
    ];


    public static bool IsSuccess(this HttpResponseMessage response)
    {
        // IsSuccessStatusCode covers 200–299, so 304 succeeds here, although IsOk(HttpStatusCode)
        // below treats it as a failure.
        return response.IsSuccessStatusCode || _successStatusCodes.Contains(response.StatusCode);
    }


    public static bool IsRelative(this Uri uri)
    {
        return !uri.IsAbsoluteUri;
    }

    public static bool IsRequestLocal(this HttpRequest request)
    {
        var connection = request.HttpContext.Connection;
        // With no remote address the request is never local; otherwise a loopback peer, or a peer
        // whose address equals the server's own address, counts as local.
        return connection.RemoteIpAddress is { } remoteIpAddress &&
               (remoteIpAddress.IsLoopback() || remoteIpAddress.Equals(connection.LocalIpAddress));
    }

    public static bool IsLoopback(this IPAddress address)
    {
        if (IPAddress.IsLoopback(address) ||
            address.Equals(IPAddress.IPv6Loopback) ||
            address.Equals(IPAddress.IPv6None))
            return true;

        // Only IPv4 addresses go on to the host-name lookup below, which does a DNS resolution on
        // every call.
        if (address.AddressFamily != AddressFamily.InterNetwork) return false;

        // https://stackoverflow.com/a/47918132
        foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList.Where(ip =>
                     ip.AddressFamily == AddressFamily.InterNetwork))
            if (ip.Equals(address))
                return true;

        var bytes = address.GetAddressBytes();

        // Last resort: any IPv4 address in 127.x.x.x counts as loopback.
        return bytes.Length == 4 && bytes[0] == 127;
    }

    public static Dictionary<string, string> Queries(this Uri uri)
    {
        // "?a=1&b" gives {a:"1", b:null}, and an empty query gives one entry with key "". Values
        // stay escaped, "a=1=2" keeps only "1", and a repeated key makes ToDictionary throw.
        return uri.Query.TrimStart('?').Split('&').Select(e => e.Split('='))
            .ToDictionary(e => e.FirstOrDefault(), e => e.Skip(1).FirstOrDefault());
    }

    public static string GetQuery(this Uri uri, string queryName)
    {
        // The match is case-insensitive and the first one wins. Splitting into at most two parts
        // keeps "a=1=2" as "1=2", and the value is unescaped. A missing name yields an empty
        // string rather than null.
        return Uri.UnescapeDataString(uri.Query.TrimStart('?').Split('&')
            .Select(e => e.Split('=', 2))
            .FirstOrDefault(e => e.FirstOrDefault()?.ToString().Equals(queryName, StringComparison.OrdinalIgnoreCase) ??
                                 false)
            ?.SecondOrDefault() ?? string.Empty);
    }

    // Extension methods for response assertions
    public static async Task EnsureSuccess(this HttpResponseMessage response,
        JsonSerializerOptions jsonSerializerOptions, CancellationToken token, bool throwOnError = true)
    {
        // With throwOnError false, a failed response passes silently.
        if (!response.IsSuccess() && throwOnError) await response.Throw(jsonSerializerOptions, token);
    }

    [DebuggerNonUserCode]
    public static async Task<HttpResponseMessage> EnsureSuccess(this Task<HttpResponseMessage> httpRequest,
        JsonSerializerOptions jsonSerializerOptions, CancellationToken token, bool throwOnError = true)
    {
        var response = await httpRequest.ConfigureAwait(false);
        // The caller gets the same response back, so it can still read the body after the check.
        await response.EnsureSuccess(jsonSerializerOptions, token, throwOnError);
        return response;
    }

    public static async Task<T?> EnsureSuccess<T>(this Task<HttpResponseMessage> httpRequest,
        JsonSerializerOptions jsonSerializerOptions, CancellationToken token, bool throwOnError = true)
    {
        var response = await httpRequest.ConfigureAwait(false);

        if (response.IsSuccess())
        {
            // The branches below run in a fixed order, and the first that applies decides the
            // result.
            var responseType = typeof(T);

            // Handle POST responses with Location header FIRST
            if (response.RequestMessage?.Method == HttpMethod.Post)
            {
                // A POST read as Id is parsed from the first Location header, or from null when
                // that header is absent; the body is not read.
                if (responseType == typeof(Id?) || responseType == typeof(Id))
                {
                    return responseType.ParsePrimitive<T>(
                        response.Headers.TryGetValues("Location", out var locationValues)
                            ? locationValues.FirstOrDefault()
                            : null);
                }
            }

            // Check for empty content
            if (response.Content.Headers.ContentLength == 0) return default;

            // Handle primitives and strings
            if (responseType == typeof(string) || responseType.IsPrimitive)
                return responseType.ParsePrimitive<T>(
                    await response.Content.ReadAsStringAsync(token).ConfigureAwait(false));

            // Handle JSON content
            if (response.Content.Headers.ContentType?.MediaType == "application/json")
                try
                {
                    // Only an exact "application/json" media type is deserialized. Any other type
                    // falls through and yields default.
                    return await response.Content.ReadFromJsonAsync<T>(jsonSerializerOptions, token)
                        .ConfigureAwait(false);
                }
                catch (JsonException ex)
                {
                    var jsonContent = await response.Content.ReadAsStringAsync(token)
                        .ConfigureAwait(false); // Capture raw content
                    var error = new Error($"Failed to deserialize JSON response to type {typeof(T).Name}. " +
                                          $"JSON content: {jsonContent}", ex); // Include raw JSON in error
                    await Console.Error.WriteLineAsync(error.ToString());
                    // With throwOnError false, the error is only written to stderr and the method
                    // returns default.
                    if (throwOnError) throw error;
                }
        }
        else if (throwOnError)
        {
            await response.Throw(jsonSerializerOptions, token);
        }

        return default;
    }

    [DoesNotReturn]
    private static async Task Throw(this HttpResponseMessage response, JsonSerializerOptions jsonSerializerOptions,
        CancellationToken token)
    {
        if (response == null) throw new Error(Lang.No_response, Lang.No_response_was_received_from_the_server_);

        // A successful response returns without throwing.
        if (response.IsSuccess()) return;

        // --- failure path -------------------------------------------------
        var payload = await response.Content.ReadAsStringAsync(token);

        // Content is not a Problem JSON object. Could be a plain text response.
        if (response.Content.Headers.ContentType?.MediaType != "application/problem+json" || payload.IsEmpty())
            // let BCL throw a friendly HttpRequestException
            try
            {
                // The response is known to have failed, so EnsureSuccessStatusCode throws, and the
                // catch below rewraps that exception as an Error. Control therefore never reaches
                // the problem+json handling for this case.
                response.EnsureSuccessStatusCode(); // it *will* throw
            }
            catch (Exception e)
            {
                throw new Error(e.Message, e)
                {
                    Title = response.ReasonPhrase, Detail = e.Message, Status = response.StatusCode,
                    Instance =
                        $"{response.RequestMessage?.Method.ToString().ToUpper()} {response.RequestMessage?.RequestUri}"
                };
            }


        // Content is Problem JSON. Attempt to deserialize it to an Error/Problem Details object.
        Error problem;
        try
        {
            // A JSON null body still yields a generic Error, so problem is never null.
            problem = JsonSerializer.Deserialize<Error>(payload, jsonSerializerOptions) ?? new Error(Lang.Error);
        }
        catch (JsonException jsonEx)
        {
            // If deserialization fails, create a generic Error with the raw content.
            problem = new Error("Failed to deserialize error response. JSON content: " + payload, jsonEx)
            {
                Title = response.ReasonPhrase,
                Status = response.StatusCode,
                Instance =
                    $"{response.RequestMessage?.Method.ToString().ToUpper()} {response.RequestMessage?.RequestUri}"
            };
        }

        // Status and Instance are filled from the response only where the server's problem body
        // left them empty.
        problem.Status ??= response.StatusCode;

        problem.Instance ??=
            $"{response.RequestMessage?.Method.ToString().ToUpper()} {response.RequestMessage?.RequestUri}";

        throw problem;
    }

    public static T? As<T>(this IActionResult actionResult)
    {
        // Case order matters: CreatedResult is itself an ObjectResult, so it reaches the Value
        // branch only when T is neither Id nor long. The long case converts Location to an Id and
        // returns its Value. Anything else yields default.
        return actionResult switch
        {
            CreatedResult createdResult when typeof(T) == typeof(Id) || typeof(T) == typeof(Id?) =>
                (T)(object)(Id)createdResult.Location!,
            CreatedResult createdResult when typeof(T) == typeof(long) || typeof(T) == typeof(long?) =>
                (T)(object)((Id)createdResult.Location!).Value,
            { } objectResult and ObjectResult { Value: T tValue } => tValue,
            _ => default
        };
    }

    public static async Task<T?> As<T>(this Func<Task<IActionResult>>? actionResultFactory)
    {
        // A null factory yields default without invoking anything.
        return actionResultFactory == null ? default : (await actionResultFactory()).As<T>();
    }

    public static async Task<T?> As<T>(this Task<IActionResult>? actionResultFactory)
    {
        // This method attempts to extract the value of type T from an action result.
        // It's useful when you want to directly get the value from an action result rather than the action result itself.
        //
        // It uses a try-catch block to handle any exceptions that might occur during extraction.
        // If an exception occurs, it writes the exception to the error console and returns the default value of T.
        //
        try
        {
            // A null task yields default; failures from awaiting or extracting are caught below.
            if (actionResultFactory == null) return default;
            var actionResult = await actionResultFactory;
            return actionResult.As<T>();
        }
        catch (Exception e)
        {
            await Console.Error.WriteLineAsync($"Failed to extract value of type {typeof(T).Name} from action result. Exception: {e}");
            return default;
        }
    }

    public static bool IsOk(this IActionResult? actionResult)
    {
        // An Error counts as OK only when Succeed is true. Other results need a status code in
        // 200–299, and a null result or one without a status code is not OK.
        return actionResult switch
        {
            Error { Succeed: true } => true,
            OkResult => true,
            OkObjectResult => true,
            CreatedResult => true,
            { } r and IStatusCodeActionResult s => s.StatusCode != null && ((HttpStatusCode)s.StatusCode.Value).IsOk(),
            _ => false
        };
    }

    public static async Task<bool> IsOk(this Task<IActionResult?> task)
    {
        await task;

        // Unlike the synchronous overload, this checks only the status code, so an Error without a
        // status code is never OK here.
        return task.Result is IStatusCodeActionResult actionResult && actionResult.StatusCode.HasValue &&
               ((HttpStatusCode)actionResult.StatusCode.Value).IsOk();
    }

    public static bool IsFailure(this IActionResult? actionResult)
    {
        return !actionResult.IsOk();
    }

    public static bool IsOk(this HttpStatusCode statusCode)
    {
        // Here 304 counts as a failure, unlike IsSuccess.
        return (int)statusCode >= 200 && (int)statusCode < 300;
    }

    public static bool IsFailure(this HttpStatusCode statusCode)
    {
        return !statusCode.IsOk();
    }

    public static Error Error(this IActionResult actionResult)
    {
        // BadRequestObjectResult and OkObjectResult come before ObjectResult because both derive
        // from it. An ObjectResult without a status code maps to 500, and any other result type
        // throws.
        return actionResult switch
        {
            Error error => error,
            BadRequestObjectResult result => new Error(HttpStatusCode.BadRequest, result.Value?.ToString()),
            OkObjectResult result => new Error(HttpStatusCode.OK, result.Value?.ToString()),
            OkResult => new Error(HttpStatusCode.OK, string.Empty),
            ObjectResult objectResult => new Error((HttpStatusCode)(objectResult.StatusCode ?? 500), objectResult.Value?.ToString()),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
