using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Principal;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Win32;
using Open.Nat;

namespace galneTra.App.Network;

/// <summary>
/// Provides methods for configuring network reservations and managing port mappings for network communication.
/// </summary>
/// <remarks>NetworkHelper offers functionality to set up HTTP.sys namespace reservations and firewall rules, as
/// well as to manage router-based port forwarding using UPnP/NAT-PMP. These operations typically require elevated
/// (administrator) privileges. They are designed for scenarios where applications need to establish
/// inbound connections through firewalls or NAT devices, such as peer-to-peer or server applications.</remarks>
public static class NetworkHelper
{
    /// <summary>
    /// Configures HTTP.sys namespace reservation and firewall rules to allow network access for a specified port.
    /// </summary>
    /// <remarks>This method must be run with administrator privileges to modify HTTP.sys and Windows Firewall
    /// settings. The operation may fail if elevation is not granted or if system policies prevent changes to network
    /// configurations. The firewall rules are created for the current executable and scoped to the specified port, both
    /// for inbound and outbound traffic.</remarks>
    /// <param name="port">The port number to reserve and allow through the firewall. Must be a valid port in the range 1 to 65535.</param>
    /// <returns>An Error object indicating whether the configuration succeeded. Returns Error.Ok if successful; otherwise,
    /// returns an Error containing details about the failure.</returns>
    public static async Task<Error> ConfigureNamespaceReservation(int port)
    {
        // Runs on a worker thread because starting the elevated process and waiting up to 30
        // seconds would otherwise block the caller.
        var error = await Task.Run(() =>
        {
            try
            {
                if (!AccessControl.IsRunAsAdmin())
                {
                    return Error.Fail("You must run this program as administrator.");
                }
                else
                {
                    var user = WindowsIdentity.GetCurrent().Name;

                    // The existing reservation is deleted first so the add does not fail on a
                    // duplicate; the delete's own failure is ignored because the commands are
                    // joined with single &.
                    string deleteUrlAcl = $"netsh http delete urlacl \"http://*:{port}/\"";
                    string addUrlacl = $"netsh http add urlacl url=\"http://*:{port}/\" user=\"{user}\" listen=yes";
                    string allowFirewallIn = $"netsh advfirewall firewall add rule name=\"{AssemblyHelper.AssemblyTitle} Http Server firewall in {port}\" dir=in action=allow program=\"{AssemblyHelper.ExecutablePath}\"";
                    string allowFirewallOut = $"netsh advfirewall firewall add rule name=\"{AssemblyHelper.AssemblyTitle} Http Server firewall out {port}\" dir=out action=allow program=\"{AssemblyHelper.ExecutablePath}\"";
                    // Commands are joined with &, so each runs whatever the previous exit code
                    // was; the firewall rules are added even if the urlacl step fails.
                    string args = $"/C \"{deleteUrlAcl}&{addUrlacl}&{allowFirewallOut}&{allowFirewallIn}\"";

                    ProcessStartInfo ps = new(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "cmd.exe"), args);
                    // runas only takes effect together with UseShellExecute = true.
                    ps.Verb = "runas"; // administrator
                    ps.CreateNoWindow = true;
                    ps.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    ps.WindowStyle = ProcessWindowStyle.Hidden;
                    ps.UseShellExecute = true;

                    // Success is returned only when the process exits within 30 seconds with exit
                    // code 0, which is the exit code of the last command run.
                    using var process = Process.Start(ps);
                    if (process == null)
                    {
                        return Error.Fail("The network configuration process could not be started.");
                    }
                    if (!process.WaitForExit(30_000))
                    {
                        return Error.Fail("The network configuration did not complete in time.");
                    }
                    if (process.ExitCode != 0)
                    {
                        return Error.Fail($"The network configuration failed with exit code {process.ExitCode}.");
                    }

                    return Error.Ok;
                }
            }
            catch (Exception ex)
            {
                return Error.Fail(ex.Message);
            }
        });

        return error;
    }

    /// <summary>
    /// Creates a port mapping for inbound TCP traffic to the specified port, using UPnP and falling back to NAT-PMP.
    /// </summary>
    /// <remarks>This method attempts to enable inbound connections or port forwarding by requesting a
    /// port mapping from compatible network devices. The method uses a timeout for discovery operations and does
    /// not throw exceptions for common mapping failures.</remarks>
    /// <param name="port">The TCP port number to map for inbound network access. Must be a valid port between 1 and 65535.</param>
    /// <returns>An Error object indicating whether the port mapping was successfully created; otherwise, an Error describing
    /// the failure reason.</returns>
    public static async Task<Error> CreatePortMap(int port)
    {
        try
        {
            // UPnP is tried first; any exception, including the administrator check's return path
            // not throwing, falls through to NAT-PMP only when discovery or mapping throws.
            var portMapper = PortMapper.Upnp;

            if (!AccessControl.IsRunAsAdmin())
            {
                return Error.Fail(Lang.You_must_run_this_program_as_administrator);
            }
            else
            {
                var discoverer = new NatDiscoverer();
                // Discovery is abandoned after 10 seconds, which surfaces as an exception and
                // triggers the NAT-PMP attempt.
                var cts = new CancellationTokenSource(10_000);
                var device = await discoverer.DiscoverDeviceAsync(portMapper, cts);
                // Public and private port are the same, and the lifetime is 1,000,000 seconds,
                // about 11.6 days.
                await device.CreatePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, $"galneTra Port Forwarding"));

                return Error.Ok;
            }
        }
        catch (Exception)
        {
            // The fallback skips the administrator check, but it is only reached after that check
            // has passed, since the failed check returns without throwing.
            try
            {
                var discoverer = new NatDiscoverer();
                var cts = new CancellationTokenSource(10_000);
                var device = await discoverer.DiscoverDeviceAsync(PortMapper.Pmp, cts);
                await device.CreatePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, $"galneTra Port Forwarding"));

                return Error.Ok;
            }
            catch (Exception ex)
            {
                return Error.Fail(ex.Message);
            }
        }
    }

    /// <summary>
    /// Deletes the port mapping associated with the specified port number on the local network device.
    /// </summary>
    /// <remarks>This method attempts to discover a compatible UPnP-enabled router on the local network, falling back
    /// to NAT-PMP, and remove the port mapping for the provided port. If no device is found or the operation fails, the method returns
    /// false. The operation does not throw exceptions for common failures; callers should check the return value to
    /// determine success.</remarks>
    /// <param name="port">The TCP port number for which to remove the port mapping. Must be a valid port number between 0 and
    /// 65535.</param>
    /// <returns>true if the port mapping was successfully deleted; otherwise, false.</returns>
    public static async Task<bool> DeletePortMap(int port)
    {
        try
        {
            var discoverer = new NatDiscoverer();
            var cts = new CancellationTokenSource(10_000);
            var device = await discoverer.DiscoverDeviceAsync(PortMapper.Upnp, cts);
            // The mapping must match the one created in CreatePortMap (TCP, same port on both
            // sides) for the router to find it.
            await device.DeletePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, $"galneTra Port Forwarding"));
            return true;
        }
        catch
        {
            try
            {
                var discoverer = new NatDiscoverer();
                var cts = new CancellationTokenSource(10_000);
                var device = await discoverer.DiscoverDeviceAsync(PortMapper.Pmp, cts);
                await device.DeletePortMapAsync(new Mapping(Protocol.Tcp, port, port, 1_000_000, $"galneTra Port Forwarding"));
                return true;
            }
            catch
            {
                // Both UPnP and NAT-PMP failed; no detail is kept beyond false.
                return false;
            }
        }
    }

    /// <summary>
    /// Asynchronously retrieves the public IP address of the current host by querying an external service.
    /// </summary>
    /// <remarks>This method sends an HTTP request to an external service. The method does not throw exceptions
    /// for network errors; instead, it returns null if the public IP address cannot be retrieved. The returned IP
    /// address may vary if the host is behind a NAT or uses VPN.</remarks>
    /// <returns>A task that represents the asynchronous operation. The task result contains a string with the public IP
    /// address of the host, or null if the address cannot be determined.</returns>
    public static async Task<string?> GetPublicIp()
    {
        try
        {
            using HttpClient client = new();
            client.Timeout = TimeSpan.FromSeconds(3);
            var answer = await client.GetStringAsync("http://checkip.amazonaws.com");

            // The service answers with the address followed by a newline, which is stripped here.
            return answer.Replace("\n", string.Empty);
        }
        catch { }

        return null;
    }


    /// <summary>
    /// Asynchronously retrieves the public DNS name associated with the current host's public IP address.
    /// </summary>
    /// <remarks>This method returns the host name if DNS resolution succeeds, or the raw public IP address if
    /// resolution fails. The result may be null if the public IP address cannot be determined.</remarks>
    /// <returns>A task that represents the asynchronous operation. The task result contains the public DNS name corresponding
    /// to the current host's public IP address, the public IP address if the DNS name cannot be determined, or null
    /// if the public IP address cannot be determined.</returns>
    public static async Task<string?> GetPublicDns()
    {
        // When ip is null, GetHostEntry throws and the catch makes the method return null.
        var ip = await GetPublicIp();

        try
        {
            // Reverse lookup of the public address; this is a blocking call inside an async
            // method.
            var dns = Dns.GetHostEntry(ip);
            return dns.HostName;
        }
        catch { }

        return ip;
    }

    /// <summary>
    /// Retrieves the first IPv4 address associated with the current host.
    /// </summary>
    /// <returns>An IPAddress object representing the first IPv4 address of the host, or null if no IPv4 address is available.</returns>
    public static IPAddress? GetLanIp()
    {
        // Takes the first IPv4 entry in resolver order, which need not be the adapter with the
        // default route.
        return Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
    }

    /// <summary>
    /// Determines whether at least one network interface on the system is currently available for network
    /// communication.
    /// </summary>
    /// <returns>true if at least one network connection is available; otherwise, false.</returns>
    public static bool IsOnline()
    {
        return NetworkInterface.GetIsNetworkAvailable();
    }

    /// <summary>
    /// Determines whether the specified resource is currently available by attempting an HTTP connection.
    /// </summary>
    /// <remarks>This method may return false if the resource is temporarily unreachable due to network
    /// issues, server downtime, or other transient conditions. Without a cancellation token the check is subject to
    /// a fixed timeout, after which the method returns false.</remarks>
    /// <param name="url">The URI of the resource to check for availability. Must not be null.</param>
    /// <param name="token">A cancellation token that can be used to cancel the HTTP operation. If not specified, a 5-second
    /// timeout applies.</param>
    /// <returns>true if the resource responds with a successful HTTP status code; otherwise, false.</returns>
    public static async Task<bool> IsLive(this Uri url, CancellationToken token = default)
    {
        try
        {
            using var httpClient = new HttpClient();
            using var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            // A caller token replaces the 5-second timeout instead of combining with it, so a
            // supplied token without its own deadline can wait until HttpClient's default timeout.
            var requestToken = token == default ? timeoutCts.Token : token;
            var response = await httpClient.SendAsync(
                new HttpRequestMessage(HttpMethod.Head, new Uri(new Uri(url.AbsoluteUri), "/api/live")),
                HttpCompletionOption.ResponseHeadersRead,
                requestToken);
            // Any exception, including cancellation and timeouts, yields false.
            return response.IsSuccessStatusCode;
        }
        catch { }

        return false;
    }

    /// <summary>
    /// Determines whether the web server is ready to receive requests by sending an HTTP GET request to the specified
    /// URL.
    /// </summary>
    /// <remarks>This method is typically used to verify server availability before performing more resource
    /// intensive operations. Only the response headers are awaited. A cancellation token can be provided to control
    /// the lifetime of the request; without one, a default timeout of 5 seconds applies.</remarks>
    /// <param name="url">The absolute URI of the server endpoint to check for readiness. Must not be null.</param>
    /// <param name="token">A cancellation token that can be used to cancel the HTTP operation. If not provided, a default token is used
    /// that expires after 5 seconds.</param>
    /// <returns>true if the server responds with a successful HTTP status code to the readiness request; otherwise, false.</returns>
    public static async Task<bool> IsReady(this Uri url, CancellationToken token = default)
    {
        try
        {
            using var httpClient = new HttpClient();
            using var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            var requestToken = token == default ? timeoutCts.Token : token;
            var response = await httpClient.SendAsync(
                new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(url.AbsoluteUri), "/api/ready")),
                HttpCompletionOption.ResponseHeadersRead,
                requestToken);
            return response.IsSuccessStatusCode;
        }
        catch { }

        return false;
    }

    [Obsolete("Use GetLanIp instead.")]
    internal static string? GetLocalIPv4(NetworkInterfaceType type = NetworkInterfaceType.Ethernet)
    {
        string? output = null;

        // Keeps only interfaces of the given type that are up and have a gateway; with several
        // matches the last IPv4 address wins, and null is returned when none match.
        foreach(var address in from item in NetworkInterface.GetAllNetworkInterfaces()
                where item.NetworkInterfaceType == type && item.OperationalStatus == OperationalStatus.Up
                               let adapterProperties = item.GetIPProperties()
                               where adapterProperties.GatewayAddresses.FirstOrDefault() != null
                               from ip in adapterProperties.UnicastAddresses where ip.Address.AddressFamily == AddressFamily.InterNetwork select ip)
        {
            output = address.Address.ToString();
        }

        return output;
    }

    public static string Test()
    {
        var lanIp = NetworkHelper.GetLanIp();
        // .Result blocks the calling thread until the HTTP request finishes, for up to 3 seconds.
        var publicIp = NetworkHelper.GetPublicIp().Result;
        var secondLanIp = NetworkHelper.GetLanIp();
        var online = NetworkHelper.IsOnline();

        // Values are concatenated with no separator; a null address contributes an empty string.
        return lanIp?.ToString() + publicIp + secondLanIp?.ToString() + online.ToString();
    }
}
