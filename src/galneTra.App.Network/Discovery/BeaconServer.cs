/*
 * Announces this machine on the local network for as long as the host runs, using the port and
 * scheme found in configuration. StartAsync picks one configured URL, derives a port from it,
 * builds a localhost URI and starts a broadcaster whose handle is kept in _broadcaster. StopAsync
 * and DisposeAsync release that same handle, so stopping depends on StartAsync having succeeded
 * first.
 */
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.App.Network.Discovery.Discovered;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.App.Network.Discovery;

/// <summary>
/// Hosted service that announces this server on the local network while the host is running.
/// </summary>
public class BeaconServer(Factory factory, ISetting<galneTra.Platform.Standard.Models.Settings.MachineSetting> machineSetting)
    : BaseAPI(factory), IAsyncDisposable, IHostedService
{
    private readonly ISetting<galneTra.Platform.Standard.Models.Settings.MachineSetting> _machineSetting = machineSetting;
    private IAsyncDisposable? _broadcaster;

    /// <summary>
    /// Delegates to StopAsync with no cancellation, so disposing and stopping share one cleanup
    /// path.
    /// </summary>
    public async ValueTask DisposeAsync() => await StopAsync(CancellationToken.None);

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        var config = _factory.New<IConfiguration>();
        // Keys are tried in order and the first non-null value wins; the Kestrel endpoint is
        // consulted only when the three flat keys are all missing.
        var urls = config.GetValue<string>("urls")
                   ?? config.GetValue<string>("Urls")
                   ?? config.GetValue<string>("ASPNETCORE_URLS")
                   ?? config.GetSection("Kestrel:Endpoints:Http").GetValue<string>("Url");

        string? firstUrl = null;
        if (!string.IsNullOrEmpty(urls))
        {
            var urlList = urls.Split(';', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
            // Among semicolon-separated entries an http URL is preferred over https, and any first
            // entry is the last resort.
            firstUrl = urlList.FirstOrDefault(u => u.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    ?? urlList.FirstOrDefault(u => u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    ?? urlList.FirstOrDefault();
        }

        int port;
        if (!string.IsNullOrEmpty(firstUrl))
        {
            var scheme = firstUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? "https" : "http";
            var defaultPort = scheme == "https" ? 443 : 80;
            if (Uri.TryCreate(firstUrl, UriKind.Absolute, out var parsedUri))
            {
                port = parsedUri.Port;
            }
            else
            {
                var hostStart = firstUrl.IndexOf("://", StringComparison.OrdinalIgnoreCase) + 3;
                // IndexOf returns -1 when there is no scheme, making hostStart 2, so this test
                // rejects URLs without "://".
                if (hostStart > 2)
                {
                    var lastColon = firstUrl.LastIndexOf(':');
                    if (lastColon >= hostStart)
                    {
                        var portSegment = firstUrl.Substring(lastColon + 1).TrimEnd('/');
                        port = int.TryParse(portSegment, out var p) ? p : defaultPort;
                    }
                    else
                        port = defaultPort;
                }
                else
                    port = defaultPort;
            }
        }
        else
        {
            // With no URL configured, the port comes from ASPNETCORE_PORT, or 80 if that is
            // absent.
            port = config.GetValue<int?>("ASPNETCORE_PORT") ?? 80;
        }

        // The announced source name joins the machine name and user name with a slash.
        var source = _machineSetting.Value.Name + "/" + _machineSetting.Value.UserName;

        // Beacon announces the local URI, with the configured scheme, on the resolved port
        var announceScheme = firstUrl?.StartsWith("https://", StringComparison.OrdinalIgnoreCase) == true ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
        // The host part of the configured URL is not used; only the port and scheme are carried
        // over.
        var announceUri = new Uri($"{announceScheme}://localhost:{port}");

        try
        {
            var discovered = new Discovered.Discovered();
            _broadcaster = await discovered.StartAsync(source, announceUri, token: cancellationToken);
        }
        catch (Exception ex)
        {
            // A broadcaster failure is logged rather than thrown, so host startup continues
            // without discovery.
            _logger.LogWarning(ex, "LAN beacon unavailable; local network discovery disabled");
        }
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        // Clearing the field makes repeated stops, and DisposeAsync after StopAsync, do nothing
        // further.
        if (_broadcaster is not null)
        {
            await _broadcaster.DisposeAsync();
            _broadcaster = null;
        }
    }
}
