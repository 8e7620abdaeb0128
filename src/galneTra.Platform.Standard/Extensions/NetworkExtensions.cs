/*
 * Decides whether addresses and URIs point at this machine or a private network, and turns
 * addresses into URIs. IsLocal on a Uri resolves its host and defers to IsLocal on each address,
 * which compares it with the host's own DNS addresses. ToUri picks the scheme through
 * IsLocalNetwork and rewrites this machine's LAN address to loopback.
 */
using galneTra.Platform.Standard.Http;
using System.Net;
using System.Net.Sockets;

namespace galneTra.Platform.Standard.Extensions;

public static class NetworkExtensions
{
    public static IPAddress? GetLanIp()
    {
        // Takes the first IPv4 entry of the host's own DNS record, or null when there is none;
        // lookup errors are not caught here.
        return Dns.GetHostEntry(Dns.GetHostName())
            .AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
    }

    public static bool IsLocal(this IPAddress ipAddress)
    {
        try
        {
            //Loopback checks..
            bool loopback = IPAddress.IsLoopback(ipAddress) || ipAddress.IsIPv6LinkLocal || ipAddress.IsIPv6SiteLocal;
            // Private IPv4 ranges such as 10.x do not count here; only loopback, IPv6
            // link/site-local, or an address the host itself resolves to.
            if (loopback) { return true; }

            //Host Machines Network Interfaces..
            foreach (var e in Dns.GetHostAddresses(Dns.GetHostName()))
                if (Equals(e, ipAddress)) { return true; }
        }
        catch { }

        // Any lookup failure is swallowed and reported as not local.
        return false;
    }

    public static bool IsLocal(this Uri uri)
    {
        try
        {
            // A relative Uri throws on these properties, and the catch turns that into false.
            if (uri.IsLoopback) { return true; }

            string host = uri.Host;
            if (host.IsEmpty()) { return false; }

            if (IPAddress.TryParse(host, out var ipAddress))
                return ipAddress.IsLocal();

            // A name is local when any address it resolves to is local; an unresolvable name lands
            // in the catch.
            var hostEntry = Dns.GetHostEntry(host);
            if (hostEntry.AddressList.Any(e => e.IsLocal()))
                return true;
        }
        catch { }

        return false;
    }

    public static Uri ToUri(this IPAddress ipAddress, int port)
    {
        // Private-range, loopback and IPv6 local addresses get http; all others get https.
        var scheme = IsLocalNetwork(ipAddress) ? Uri.UriSchemeHttp : Uri.UriSchemeHttps;
        var host = ipAddress.IsLoopback() || Equals(ipAddress, GetLanIp())
            ? IPAddress.Loopback.ToString() : ipAddress.ToString();
        return new UriBuilder(scheme, host) { Port = port }.Uri;
    }

    public static Uri ToUri(this IPEndPoint ipEndPoint)
    {
        return ToUri(ipEndPoint.Address, ipEndPoint.Port);
    }

    public static bool IsLocalNetwork(this IPAddress ipAddress)
    {
        if (ipAddress.AddressFamily == AddressFamily.InterNetworkV6)
        {
            return ipAddress.IsLoopback() || ipAddress.IsIPv6LinkLocal
                || ipAddress.IsIPv6UniqueLocal || ipAddress.IsIPv6SiteLocal;
        }

        byte[] bytes = ipAddress.GetAddressBytes();
        return bytes[0] == 127 || bytes[0] == 10 || (bytes[0] == 172 && (bytes[1] >= 16 && bytes[1] <= 31)) || (bytes[0] == 192 && bytes[1] == 168);
    }
}
