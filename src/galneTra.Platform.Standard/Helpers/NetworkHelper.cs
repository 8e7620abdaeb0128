/*
 * Prepares and inspects the host's network presence on Windows. ConfigureNamespaceReservation runs
 * netsh to reserve the HTTP URL and add firewall rules for this executable. Separately,
 * CreatePortMap asks the router to forward the same TCP port, trying UPnP and then NAT-PMP, and
 * DeletePortMap undoes that mapping. The remaining helpers find the LAN address from DNS and the
 * public address from an echo service, classify addresses and turn them into base URIs, and probe
 * a server's /ping path.
 */
namespace galneTra.Platform.Standard.Helpers;

using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Win32;
using Open.Nat;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

public static class NetworkHelper
{
    /// <summary>
    /// Configures the namespace reservation for the specified port.
    /// </summary>
    /// <param name="port">The port to configure the namespace reservation for.</param>
    /// <returns>This class must be run as administrator.</returns>
    public static async Task<Error> ConfigureNamespaceReservation(int port)
    {
        // Process start and the 30-second wait block, so the work runs inside Task.Run, and any
        // exception becomes a failed Error instead of escaping.
        var output = await Task.Run(() =>
        {
            try
            {
                if (!AccessControl.IsRunAsAdmin())
                    return Error.Fail("You must run this program as administrator."); // Authentication failure.

                // Get the current user.
                var username = WindowsIdentity.GetCurrent().Name;

                // Use the netsh utility to delete and add the url reservation, and permit the port through the firewall.
                // http://stackoverflow.com/questions/1232740/#comment19047980_1232775
                var commandDeleteAcl = $"netsh http delete urlacl \"http://*:{port}/\"";
                // Deleting first clears any earlier reservation for the port, which would
                // otherwise make the add fail; the add lets the current user listen on that
                // prefix.
                var commandAddAcl = $"netsh http add urlacl url=\"http://*:{port}/\" user=\"{username}\" listen=yes";
                // The firewall rules are scoped to this executable, and their names include the
                // port, so each port gets its own pair of rules.
                var commandFirewallIn = $"netsh advfirewall firewall add rule name=\"{AssemblyHelper.AssemblyTitle} Http Server firewall in {port}\" dir=in action=allow program=\"{AssemblyHelper.ExecutablePath}\"";
                var commandFirewallOut = $"netsh advfirewall firewall add rule name=\"{AssemblyHelper.AssemblyTitle} Http Server firewall out {port}\" dir=out action=allow program=\"{AssemblyHelper.ExecutablePath}\"";
                // The & separator runs each command whatever the previous exit code was, so a
                // failed delete for a port never reserved does not stop the adds.
                var command = $"/C \"{commandDeleteAcl}&{commandAddAcl}&{commandFirewallOut}&{commandFirewallIn}\"";

                // This code accomplishes the task for Http Server.
                var info = new ProcessStartInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "cmd.exe"), command)
                {
                    // The runas verb only takes effect with UseShellExecute set to true.
                    Verb = "runas",
                    CreateNoWindow = true,
                    WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System),
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = true,
                };

                // Error.Ok only when the commands end within 30 seconds with exit code 0, the exit
                // code of the last command run.
                using var process = Process.Start(info);
                if (process == null || !process.WaitForExit(30_000) || process.ExitCode != 0)
                    return Error.Fail("The network configuration failed or did not complete in time.");
                return Error.Ok;
            }
            catch (Exception e) { return Error.Fail(e.Message); }
        });

        return output;
    }

    /// <summary>
    /// Creates a port mapping.
    /// </summary>
    public static async Task<Error> CreatePortMap(int port)
    {
        // The admin check returns a failure directly, so that case never reaches the NAT-PMP
        // fallback.
        try
        {
            // Pass in the internalPort and externalPort values
            if (!AccessControl.IsRunAsAdmin())
                return Error.Fail("You must run this program as administrator."); // Authentication failure.

            var cred = new NatDiscoverer();
            // Discovery is cancelled after 10 seconds; a timeout or a router without UPnP throws,
            // and control moves to the catch.
            var cts = new CancellationTokenSource(10000);

            var device = await cred.DiscoverDeviceAsync(PortMapper.Upnp, cts);

            // Maps the same TCP port on both sides, for example router port 8080 to port 8080 on
            // this host, with a lifetime of 1,000,000 and a fixed description.
            await device.CreatePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, "galneTra Port Forwarding"));
            return Error.Ok;
        }
        catch
        {
            // Any UPnP failure, in discovery or in the mapping itself, retries the whole step over
            // NAT-PMP, and only that second error is reported.
            try
            {
                // Pass in the internalPort and externalPort values
                var cred = new NatDiscoverer();
                var cts = new CancellationTokenSource(10000);

                var device = await cred.DiscoverDeviceAsync(PortMapper.Pmp, cts);

                await device.CreatePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, "galneTra Port Forwarding"));
                return Error.Ok;
            }
            catch (Exception e) { return Error.Fail(e.Message); }
        }
    }

    /// <summary>
    /// Deletes a port mapping.
    /// </summary>
    public static async Task<bool> DeletePortMap(int port)
    {
        // Mirrors CreatePortMap without the admin check; the mapping must match the created one's
        // protocol and ports, and every failure collapses to false.
        try
        {
            var cred = new NatDiscoverer();
            var cts = new CancellationTokenSource(10000);

            var device = await cred.DiscoverDeviceAsync(PortMapper.Upnp, cts);

            await device.DeletePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, "galneTra Port Forwarding"));
            return true;
        }
        catch
        {
            try
            {
                var cred = new NatDiscoverer();
                var cts = new CancellationTokenSource(10000);

                var device = await cred.DiscoverDeviceAsync(PortMapper.Pmp, cts);

                await device.DeletePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, "galneTra Port Forwarding"));
                return true;
            }
            catch { return false; }
        }
    }

    /// <summary>
    /// Gets the public IP address of the current machine.
    /// </summary>
    public static async Task<string?> GetPublicIp()
    {
        try
        {
            using var client = new HttpClient();
            // The 3-second cap keeps a missing connection from stalling callers; any failure,
            // including the timeout, returns null.
            client.Timeout = TimeSpan.FromSeconds(3);
            var result = await client.GetStringAsync("http://checkip.amazonaws.com"); // https://stackoverflow.com/a/2385109
            // Strips the newline that follows the address, leaving only the address text.
            return result.Replace("\n", string.Empty);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the public DNS of the current machine.
    /// </summary>
    public static async Task<string?> GetPublicDns()
    {
        // A null here makes the lookup below throw, so the catch hands that null back; a failed
        // reverse lookup returns the IP text instead.
        var ip = await GetPublicIp();

        try
        {
            return Dns.GetHostEntry(ip!).HostName;
        }
        catch
        {
            return ip;
        }
    }

    /// <summary>
    /// Takes the first IPv4 address that DNS lists for this machine's own name, or null when there
    /// is none; with several adapters, DNS order decides.
    /// </summary>
    public static IPAddress? GetLanIp() => Dns
        .GetHostEntry(Dns.GetHostName()).AddressList
        .FirstOrDefault(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);

    /// <summary>
    /// Returns true when any non-loopback, non-tunnel interface is up, which says nothing about
    /// reaching the internet.
    /// </summary>
    public static bool IsOnline() => NetworkInterface.GetIsNetworkAvailable(); // http://answers.unity3d.com/questions/429097/how-to-check-for-internet-connection.html

    public static async Task<bool> IsReachable(this Uri url)
    {
        // https://stackoverflow.com/questions/995547/making-sure-a-url-is-up-and-exists-with-c-sharp
        // https://stackoverflow.com/questions/957326/testing-if-a-url-response-exists-using-c-sharp-webrequest

        // http://stackoverflow.com/questions/1396936/issues-pinging-default-ip-address-of-iphone-over-http-using-the-request-class

        try
        {
            using var httpClient = new HttpClient();
            using var cts = new CancellationTokenSource(5000);
            var response = await httpClient.SendAsync(new HttpRequestMessage(HttpMethod.Head, new Uri(new Uri(url.AbsoluteUri), "/ping")), HttpCompletionOption.ResponseHeadersRead, cts.Token);
            return response.IsSuccessStatusCode;
        }
        catch (Exception)
        {
            return false;
        }
    }

    [Obsolete("Use GetLanIp instead.")]
    internal static string GetLocalIPv4(NetworkInterfaceType type = NetworkInterfaceType.Ethernet)
    {
        string? output = null;
        // Only interfaces of the given type that are up and have a gateway count, and only their
        // IPv4 unicast addresses.
        foreach (var item in NetworkInterface.GetAllNetworkInterfaces()
                .Where(item => item.NetworkInterfaceType == type && item.OperationalStatus == OperationalStatus.Up)
                .Select(item => item.GetIPProperties())
                .Where(adapterProperties => adapterProperties?.GatewayAddresses?.FirstOrDefault() is not null)
                .SelectMany(adapterProperties => adapterProperties!.UnicastAddresses, (adapterProperties, ip) => ip)
                .Where(ip => ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
        {
            // Each match overwrites the previous one, so the last IPv4 address found is returned,
            // or null when nothing matched.
            output = item.Address.ToString();
        }

        return output!;
    }

    /// <summary>
    /// Joins the LAN address, the public address, the LAN address again and the online flag with no
    /// separators, and blocks on GetPublicIp through Result.
    /// </summary>
    public static string Test() => $"{GetLanIp()?.ToString()}{GetPublicIp().Result}{GetLanIp()?.ToString()}{IsOnline()}";

    public static bool IsLocal(this IPAddress ipAddress)
    {
        // https://stackoverflow.com/questions/8113546/how-to-determine-whether-an-ip-address-is-private
        try
        {
            if (IPAddress.IsLoopback(ipAddress) || ipAddress.IsIPv6LinkLocal || ipAddress.IsIPv6SiteLocal)
                return true;

            var hostName = Dns.GetHostName();
            if (Dns.GetHostAddresses(hostName).Any(e => Equals(e, ipAddress)))
                return true;
        }
        catch { }

        // Any DNS error is swallowed and treated as not local.
        return false;
    }

    public static bool IsLocal(this Uri uri)
    {
        try
        {
            if (uri.IsLoopback)
                return true;

            var host = uri.Host;
            if (host.IsEmpty())
                return false;

            // IP literals skip DNS and go straight to the address check.
            if (IPAddress.TryParse(host, out var ipAddress))
                return IsLocal(ipAddress);

            // A name counts as local when any of its resolved addresses does; a failed lookup ends
            // in false.
            var hostEntry = Dns.GetHostEntry(host);
            if (hostEntry.AddressList.Any(e => IsLocal(e)))
                return true;
        }
        catch { }

        return false;
    }

    public static Uri ToUri(this IPAddress ipAddress, int port) => new UriBuilder(ipAddress.IsLoopback() || ipAddress.IsLocalNetwork() ? Uri.UriSchemeHttp : Uri.UriSchemeHttps, ipAddress.IsLoopback() || Equals(ipAddress, GetLanIp()) ? $"{IPAddress.Loopback}" : $"{ipAddress}") { Port = port }.Uri;

    public static Uri ToUri(this IPEndPoint ipEndPoint) => ToUri(ipEndPoint.Address, ipEndPoint.Port);

    public static bool IsLocalNetwork(this IPAddress ipAddress)
    {
        if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
        {
            return ipAddress.IsLoopback()
                || ipAddress.IsIPv6LinkLocal
                || ipAddress.IsIPv6UniqueLocal
                || ipAddress.IsIPv6SiteLocal;
        }

        var bytes = ipAddress.GetAddressBytes();

        // Local network starts with 10.x.x.x or 192.168.x.x or 172.x.x.x (between 172.16.x.x ~ 172.31.x.x)
        return bytes[0] == 10 || (bytes[0] == 172 && (bytes[1] >= 16 && bytes[1] <= 31)) || (bytes[0] == 192 && bytes[1] == 168);
    }
}
