using System.Globalization;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Provides extension methods for working with web controllers and HTTP requests.
/// </summary>
public static class ControllerExtensions
{
    /// <summary>
    /// Gets the request host URI for the current HTTP request.
    /// </summary>
    /// <remarks>
    /// The returned URI includes the scheme and host, but does not include any path
    /// or query information. This method can be useful for constructing absolute URLs
    /// relative to the current request.
    /// </remarks>
    /// <seealso cref="Uri"/>
    /// <param name="controller">
    /// The API controller whose request host should be retrieved.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the request host, or <c>null</c> if it cannot be determined.
    /// </returns>
    public static Uri? RequestHost(this BaseAPI controller)
    {
        // A null controller gives null.
        if (controller is null)
        {
            return null;
        }

        var httpRequest = controller.Request;

        if (httpRequest is null)
        {
            return null;
        }

        var scheme = httpRequest.Scheme;    // e.g., "http" or "https"
        var host = httpRequest.Host.ToString(); // e.g., "localhost:7001"

        // Without a scheme or host no absolute URI can be built, so null is returned instead of
        // letting the Uri constructor throw.
        if (string.IsNullOrWhiteSpace(scheme) || string.IsNullOrWhiteSpace(host))
        {
            return null;
        }

        return new Uri($"{scheme}://{host}");               // e.g., "http://localhost:7001"
    }

    /// <summary>
    /// Gets the host portion of the current HTTP request as a <see cref="Uri"/>.
    /// </summary>
    /// <param name="httpRequest">
    /// The HTTP request from which to obtain the host information.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the scheme and host of the current request,
    /// or <c>null</c> if the request does not contain the required information.
    /// </returns>
    public static Uri? RequestHost(this HttpRequest? httpRequest)
    {
        if (httpRequest is null)
        {
            return null;
        }

        var scheme = httpRequest.Scheme;    // e.g., "http" or "https"
        var host = httpRequest.Host.ToString(); // e.g., "localhost:7001"

        if (string.IsNullOrWhiteSpace(scheme) || string.IsNullOrWhiteSpace(host))
        {
            return null;
        }

        return new Uri($"{scheme}://{host}");               // e.g., "http://localhost:7001"
    }

    /// <summary>
    /// Gets the full request URL of the current HTTP request, optionally combined with an additional relative path.
    /// </summary>
    /// <param name="controller">
    /// The API controller whose request URL should be retrieved.
    /// </param>
    /// <param name="path">
    /// An optional relative or absolute path to resolve against the request host.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the resolved request URL, or <c>null</c> if it cannot be determined.
    /// </returns>
    public static Uri? RequestUrl(this BaseAPI? controller, string? path = null)
    {
        // Despite the summary, this delegates to the Origin-header logic, so the result comes from
        // the Origin header, not from the request's own URL.
        return controller?.Request.RequestUrl(path);
    }

    /// <summary>
    /// Gets the full request URL of the current HTTP request, optionally combined with an additional relative path.
    /// </summary>
    /// <param name="httpRequest">
    /// The HTTP request from which to obtain the URL information.
    /// </param>
    /// <param name="path">
    /// An optional relative or absolute path to resolve against the request host.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the resolved request URL, or <c>null</c> if it cannot be determined.
    /// </returns>
    public static Uri? RequestUrl(this HttpRequest? httpRequest, string? path = null)
    {
        // A null request gives null.
        if (httpRequest is null)
        {
            return null;
        }

        // Try to get the Origin header from the request
        try
        {
            // Origin gives the scheme and host the request came from, e.g. http://localhost:1001
            var origin = httpRequest.Headers["Origin"]
                .FirstOrDefault();

            // Requests without an Origin header, such as plain same-origin GETs, give null even
            // when a path is supplied.
            if (origin.IsEmpty())
            {
                return null;
            }

            var originUri = new Uri(origin!);

            if (path.IsEmpty())
            {
                return originUri;
            }

            // An absolute path is ignored and the bare origin is returned.
            if (Uri.TryCreate(path, UriKind.Absolute, out _))
            {
                return originUri;
            }

            // Combine the relative path with the origin URI
            return new Uri(originUri, path);
        }
        catch (Exception e)
        {
            // A malformed Origin header or path is logged and turned into null, so callers never
            // see the exception.
            Console.Error.WriteLine(e);
            return null;
        }
    }

    /// <summary>
    /// Gets the referrer host URL of the request, optionally combined with an additional relative path.
    /// </summary>
    /// <param name="controller">
    /// The API controller whose referrer host should be retrieved.
    /// </param>
    /// <param name="path">
    /// An optional relative or absolute path to resolve against the referrer host.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the resolved referrer host URL, or <c>null</c> if it cannot be determined.
    /// </returns>
    public static Uri? ReferrerUrl(this BaseAPI controller, string? path = null)
    {
        // Any failure while building the URI is logged and yields null.
        try
        {
            var referrer = controller.Referrer();

            if (referrer is null)
            {
                return null;
            }

            if (path is null || path.IsEmpty())
            {
                return new Uri($"{referrer.Scheme}://{referrer.Host}:{referrer.Port}");
            }

            // An absolute path returns the full referrer, path included, not the path itself.
            if (Uri.TryCreate(path, UriKind.Absolute, out _))
            {
                return referrer;
            }

            // If the path is relative, combine with the referrer host
            // and return the combined URI
            return new Uri($"{referrer.Scheme}://{referrer.Host}:{referrer.Port}").Combine(path);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            return null;
        }
    }

    /// <summary>
    /// Attempts to resolve the full referrer URL of the current HTTP request.
    /// </summary>
    /// <remarks>
    /// This method first checks the <c>Referer</c> HTTP request header. If the header is
    /// not present or does not contain a valid URL, the method attempts to derive
    /// the referrer from the current request URL. The resulting URI represents the
    /// scheme, host, port, path, and query string (when available) of the request
    /// that initiated navigation to the current page.
    /// </remarks>
    /// <param name="controller">
    /// The API controller whose request referrer should be resolved.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the full referrer URL, or <c>null</c> if no
    /// referrer information can be determined.
    /// </returns>
    public static Uri? Referrer(this BaseAPI controller)
    {
        // Null when the controller or its request is null.
        return controller?.Request.Referrer();
    }

    /// <summary>
    /// Gets the referrer host URL of the request, optionally combined with an additional relative path.
    /// </summary>
    /// <param name="httpRequest">
    /// The HTTP request from which to obtain the referrer information.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the resolved referrer host URL, or <c>null</c> if it cannot be determined.
    /// </returns>
    public static Uri? ReferrerUrl(this HttpRequest? httpRequest)
    {
        // A null request gives null.
        if (httpRequest is null)
        {
            return null;
        }

        // Try to get the Referer header from the request
        var referrer = httpRequest.Referrer();

        // Keeps only scheme, host and explicit port of the referrer.
        return referrer is null ? null : new Uri($"{referrer.Scheme}://{referrer.Host}:{referrer.Port}");
    }

    /// <summary>
    /// Attempts to resolve the full referrer URL of the current HTTP request.
    /// </summary>
    /// <param name="httpRequest">
    /// The HTTP request from which the referrer information should be retrieved.
    /// </param>
    /// <returns>
    /// A <see cref="Uri"/> representing the full referrer URL, or <c>null</c> if no
    /// referrer information can be determined.
    /// </returns>
    public static Uri? Referrer(this HttpRequest? httpRequest)
    {
        // A null request gives null.
        if (httpRequest is null)
        {
            return null;
        }

        // Try to get the Referer header from the request
        var referrer = httpRequest.Headers
                           .Referer
                           .FirstOrDefault() ??
                       httpRequest.RequestUrl()?.ToString();

        // The fallback takes the Origin-based URL when the Referer header is missing. A header
        // value that is not an absolute URI gives null.
        return referrer != null && !referrer.IsEmpty() && Uri.TryCreate(referrer, UriKind.Absolute, out var referrerUri) ? referrerUri : null;
    }

    /// <summary>
    /// Retrieves the current culture assigned to the request localization feature.
    /// </summary>
    /// <param name="controller">
    /// The API controller whose request culture should be retrieved.
    /// </param>
    /// <returns>
    /// The <see cref="CultureInfo"/> associated with the current request, or <c>null</c> if no culture is available.
    /// </returns>
    public static CultureInfo? Culture(this BaseAPI controller)
    {
        // Null when request localization middleware has not set the culture feature.
        return controller?.Request?.HttpContext?.Features
            .Get<IRequestCultureFeature>()?.RequestCulture?.Culture;
    }
}
