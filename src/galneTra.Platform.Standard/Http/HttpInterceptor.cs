/*
 * A message-handler stage that sends each request down the handler chain, checks the response with
 * EnsureSuccess, and reports the outcome to optional callbacks. The JSON options are resolved
 * lazily on the first send.
 */
using System.Net;
using System.Text.Json;
using galneTra.Platform.Standard.Extensions;
using Microsoft.Extensions.Logging;
using HttpMethod = Microsoft.AspNetCore.Server.Kestrel.Core.Internal.Http.HttpMethod;

namespace galneTra.Platform.Standard.Http;

public class HttpInterceptor : DelegatingHandler
{
    private readonly Lazy<JsonSerializerOptions> _lazyJsonSerializerOptions;
    private readonly ILogger<HttpInterceptor>? _logger;
    private readonly Action<HttpMethod, HttpStatusCode?, Uri?, Exception>? _onFailure;
    private readonly Action<HttpMethod, HttpStatusCode>? _onSuccess;

    public HttpInterceptor(Lazy<JsonSerializerOptions> lazyJsonSerializerOptions,
        ILogger<HttpInterceptor>? logger = null,
        Action<HttpMethod, HttpStatusCode>? onSuccess = null,
        Action<HttpMethod, HttpStatusCode?, Uri?, Exception>? onFailure = null)
    {
        _lazyJsonSerializerOptions = lazyJsonSerializerOptions;
        _logger = logger;
        _onSuccess = onSuccess;
        _onFailure = onFailure;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        HttpResponseMessage? result = null;
        try
        {
            result = await base.SendAsync(request, cancellationToken)
                .EnsureSuccess(_lazyJsonSerializerOptions.Value, cancellationToken);

            if (_onSuccess != null)
                _onSuccess(request.Method.Method.ToEnum<HttpMethod>(), result.StatusCode);
        }
        catch (JsonException jsonEx)
        {
            _logger?.LogError(
                jsonEx,
                "JSON deserialization failed for {Method} {Uri}. Error: {Message}",
                request.Method,
                request.RequestUri,
                jsonEx.Message);

            // result is assigned only after EnsureSuccess completes, so its status code is null
            // here unless the success callback threw.
            _onFailure?.Invoke(request.Method.Method.ToEnum<HttpMethod>(), result?.StatusCode, request.RequestUri, jsonEx);
            // The exception is rethrown unchanged, so the caller still sees the original error
            // after the logging and the callback.
            throw;
        }
        catch (Exception ex)
        {
            _onFailure?.Invoke(request.Method.Method.ToEnum<HttpMethod>(), result?.StatusCode, request.RequestUri, ex);
            throw;
        }

        return result;
    }
}
