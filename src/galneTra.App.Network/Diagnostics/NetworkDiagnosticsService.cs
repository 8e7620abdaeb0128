/*
 * Runs Windows network checks and repairs for a client reaching a server URI, or for a server
 * listening on a local port. The check methods turn failures into a DiagnosticResult with a Passed
 * flag and a message, rather than letting exceptions escape. Client checks take the Uri; server
 * checks take a port. Firewall work goes through the Windows Firewall COM API: methods consult the
 * cached IsComAvailable flag, get a policy from GetFirewallPolicy and release the COM objects they
 * hold in finally blocks. Proxy settings live in the current user's registry, URL reservations are
 * handled by running netsh, and port mappings use Open.Nat router discovery.
 */
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Principal;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Helpers;
using Microsoft.Extensions.Logging;
using Open.Nat;

namespace galneTra.App.Network.Diagnostics;

public class NetworkDiagnosticsService
{
    /// <summary>
    /// Never null after construction, because the constructor substitutes NullLogger.Instance, so
    /// every method logs without a null guard.
    /// </summary>
    private readonly ILogger _logger;
    /// <summary>
    /// Connect limit for CheckPortConnectivity, in milliseconds. It is also passed into the timeout
    /// message, so the text matches the limit actually applied.
    /// </summary>
    private const int _defaultTimeoutMs = 5000;

    public NetworkDiagnosticsService(ILogger? logger = null)
    {
        _logger = logger ?? Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
    }

    /// <summary>
    /// Opens a TCP connection to the URI's host and port and disposes it at once; success shows
    /// only that something accepted the handshake. Uri.Port yields the scheme default when the URI
    /// has no port, e.g. 80 for an http URI. Name resolution happens inside ConnectAsync, so a DNS
    /// failure ends in the general failure result, not the timeout one.
    /// </summary>
    public async Task<DiagnosticResult> CheckPortConnectivity(Uri serverUri)
    {
        try
        {
            using var client = new TcpClient();
            // The source cancels itself after 5000 ms. ConnectAsync then throws
            // OperationCanceledException, which the first catch maps to the timeout message.
            using var cts = new CancellationTokenSource(_defaultTimeoutMs);
            await client.ConnectAsync(serverUri.Host, serverUri.Port, cts.Token);
            _logger.LogInformation("Successfully connected to {ServerUri}", serverUri);
            return new DiagnosticResult { Passed = true, Message = string.Format(R.Successfully_Connected_To, serverUri) };
        }
        catch (OperationCanceledException)
        {
            _logger.LogWarning("Connection to {ServerUri} timed out after {TimeoutMs}ms", serverUri, _defaultTimeoutMs);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Connection_Timeout_Message, serverUri, _defaultTimeoutMs) };
        }
        catch (Exception ex)
        {
            // Any other exception, such as a refused connection, lands here, and its message is
            // placed in the result.
            _logger.LogError(ex, "Failed to connect to {ServerUri}", serverUri);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Connection_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Passes when the host is an IP literal or resolves to at least one address. Only the first
    /// returned address is reported.
    /// </summary>
    public async Task<DiagnosticResult> CheckDnsResolution(Uri serverUri)
    {
        try
        {
            var host = serverUri.Host;
            if (System.Net.IPAddress.TryParse(host, out _))
            {
                _logger.LogInformation("Host {Host} is already an IP address", host);
                return new DiagnosticResult { Passed = true, Message = string.Format(R.Already_An_IP_Address, host) };
            }
            var addresses = await System.Net.Dns.GetHostAddressesAsync(host);
            // An empty array returned without an exception is treated as unresolved, not as
            // success.
            if (addresses.Length > 0)
            {
                _logger.LogInformation("Resolved {Host} to {IpAddress}", host, addresses[0]);
                return new DiagnosticResult { Passed = true, Message = string.Format(R.Resolved_To_IP, host, addresses[0]) };
            }
            _logger.LogWarning("Could not resolve hostname: {Host}", host);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Could_Not_Resolve_Hostname, host) };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "DNS resolution failed for {Host}", serverUri.Host);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.DNS_Resolution_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Compares the server's address with this machine's IPv4 addresses using the fixed /24 test in
    /// IsSameSubnet. Only a missing server address, a missing client address or an exception fail.
    /// A match on any client address passes with the same-subnet text; no match still passes, with
    /// a message giving both /24 strings.
    /// </summary>
    public DiagnosticResult CheckNetworkLocation(Uri serverUri)
    {
        try
        {
            // Resolves synchronously. GetServerIpAddress returns null on lookup failure instead of
            // throwing, which leads to the first failure result.
            var serverIp = GetServerIpAddress(serverUri);
            if (serverIp == null)
            {
                _logger.LogWarning("Cannot determine server IP for {Uri}", serverUri);
                return new DiagnosticResult { Passed = false, Message = R.Cannot_Determine_Server_IP };
            }
            
            var clientIps = GetActiveClientIpAddresses();
            if (clientIps.Count == 0)
            {
                _logger.LogWarning("Could not determine client IPs");
                return new DiagnosticResult { Passed = false, Message = R.Could_Not_Determine_Client_IPs };
            }
            
            // Every client address is tried, so a machine with several adapters passes if any one
            // shares the server's first three octets.
            foreach (var clientIp in clientIps)
            {
                if (IsSameSubnet(clientIp, serverIp))
                {
                    _logger.LogInformation("Client {ClientIp} and server {ServerIp} are on the same subnet", clientIp, serverIp);
                    return new DiagnosticResult { Passed = true, Message = string.Format(R.Same_Subnet_Message, clientIp, serverIp) };
                }
            }
            
            var clientSubnet = GetSubnetString(clientIps[0]);
            var serverSubnet = GetSubnetString(serverIp);
            _logger.LogInformation("Client subnet: {ClientSubnet}, Server subnet: {ServerSubnet}", clientSubnet, serverSubnet);
            return new DiagnosticResult { Passed = true, Message = string.Format(R.Different_Subnets_Message, clientSubnet, serverSubnet) };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Network location check failed for {Uri}", serverUri);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Network_Location_Check_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Passes when the current user's Internet Settings proxy flag is off and fails when it is on,
    /// naming the configured server. When FilesHelper.IsUwp() is true, the registry read is skipped
    /// and the check passes with a fixed, untranslated message.
    /// </summary>
    public DiagnosticResult CheckProxySettings()
    {
        if (FilesHelper.IsUwp())
        {
            _logger.LogInformation("Proxy check not supported in UWP environments.");
            return new DiagnosticResult { Passed = true, Message = "Proxy check not supported in UWP environments." };
        }
        try
        {
            // Opened read-only. A missing key yields null rather than an exception, which gives
            // the registry-access failure result.
            using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
            if (key == null)
            {
                _logger.LogWarning("Could not access registry for proxy settings");
                return new DiagnosticResult { Passed = false, Message = R.Could_Not_Access_Registry_Proxy };
            }
            
            var proxyEnabled = key.GetValue("ProxyEnable");
            // ProxyEnable is a DWORD, which the registry API returns as int. Only the value 1
            // counts as enabled, so a missing value or any other number passes.
            if (proxyEnabled is int val && val == 1)
            {
                // When ProxyServer is absent or not a string, "Unknown" is used in the message.
                var proxyServer = key.GetValue("ProxyServer") as string ?? "Unknown";
                _logger.LogWarning("Proxy server enabled: {ProxyServer}", proxyServer);
                return new DiagnosticResult { Passed = false, Message = string.Format(R.Proxy_Server_Enabled, proxyServer) };
            }
            
            _logger.LogInformation("No proxy enabled");
            return new DiagnosticResult { Passed = true, Message = R.No_Proxy_Enabled };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Proxy check failed");
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Proxy_Check_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Looks for an enabled outbound block rule with Protocol 6 whose remote ports cover the
    /// server's port. Being unable to check (no COM, no policy, no rules, or any exception) is
    /// reported as Passed = true with an explanatory message. Only a non-IP host or a matching
    /// block rule fails the check.
    /// </summary>
    public DiagnosticResult CheckOutboundFirewall(Uri serverUri)
    {
        // IsComAvailable is computed once per process; false also covers UWP.
        if (!IsComAvailable)
        {
            _logger.LogWarning("COM not available, cannot check outbound firewall");
            return new DiagnosticResult { Passed = true, Message = R.Could_Not_Check_Outbound_Firewall + " (COM not available)" };
        }

        try
        {
            var ipAddress = serverUri.Host;
            // The host must be an IP literal. A host name such as example.org fails here before
            // any rule is read.
            if (!System.Net.IPAddress.TryParse(ipAddress, out _))
            {
                _logger.LogWarning("Cannot check firewall: invalid IP {IpAddress}", ipAddress);
                return new DiagnosticResult { Passed = false, Message = R.Cannot_Check_Firewall_Invalid_IP };
            }

            // Declared outside the inner try so its finally can release whatever was obtained,
            // whichever return path is taken.
            NetFwTypeLib.INetFwPolicy2? firewallPolicy = null;
            NetFwTypeLib.INetFwRules? firewallRules = null;
            try
            {
                // GetFirewallPolicy returns null only when the ProgID does not resolve. Other
                // failures come back wrapped in a plain Exception, which the outer general catch
                // handles because it is not a COMException.
                firewallPolicy = GetFirewallPolicy();
                if (firewallPolicy == null)
                {
                    _logger.LogWarning("Firewall policy unavailable");
                    return new DiagnosticResult { Passed = true, Message = R.Could_Not_Check_Outbound_Firewall + " (Policy unavailable)" };
                }

                firewallRules = firewallPolicy.Rules;
                if (firewallRules == null)
                {
                    _logger.LogWarning("Firewall rules unavailable");
                    return new DiagnosticResult { Passed = true, Message = R.Could_Not_Check_Outbound_Firewall + " (Rules unavailable)" };
                }

                var portStr = serverUri.Port.ToString();
                // Each rule is released in the loop's finally, which runs on continue and on the
                // matching return alike. The result message reads rule.Name before that finally
                // executes.
                foreach (NetFwTypeLib.INetFwRule rule in firewallRules)
                {
                    if (rule == null) continue;
                    try
                    {
                        if (!rule.Enabled || rule.Direction != NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT)
                            continue;
                        // Only rules whose Protocol equals 6 are examined; rules with any other
                        // protocol value are skipped.
                        if (rule.Protocol != 6)
                            continue;
                        if (rule.Action != NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_BLOCK)
                            continue;

                        // Example: port 8080 with RemotePorts "80, 8080" splits into "80" and "
                        // 8080". Trimming makes the second equal "8080", so the rule is reported
                        // as blocking.
                        var remotePorts = rule.RemotePorts;
                        if (remotePorts == null)
                            continue;
                            
                        // Matches "*", the exact port, or the port as a whole entry of a comma
                        // list. Port ranges such as "1000-2000" are not expanded, and
                        // RemoteAddresses is not read, so a rule that blocks only other hosts
                        // still counts.
                        if (remotePorts == "*" || remotePorts == portStr || 
                            remotePorts.Split(',').Any(p => p.Trim() == portStr))
                        {
                            _logger.LogWarning("Outbound firewall is blocking port {Port} (rule: {RuleName})", serverUri.Port, rule.Name);
                            return new DiagnosticResult { Passed = false, Message = string.Format(R.Outbound_Firewall_Blocking_Port, serverUri.Port, rule.Name) };
                        }
                    }
                    catch (COMException ex)
                    {
                        // A rule whose properties throw is logged and skipped, and enumeration
                        // continues with the next rule.
                        _logger.LogWarning(ex, "COMException while enumerating firewall rules");
                    }
                    finally
                    {
                        ReleaseComObject(rule);
                    }
                }

                _logger.LogInformation("No outbound firewall blocking port {Port}", serverUri.Port);
                return new DiagnosticResult { Passed = true, Message = string.Format(R.No_Outbound_Firewall_Blocking, serverUri.Port) };
            }
            finally
            {
                // The rules collection is released before the policy that produced it.
                // ReleaseComObject ignores null, so early returns that left a variable unset need
                // no special handling.
                ReleaseComObject(firewallRules);
                ReleaseComObject(firewallPolicy);
            }
        }
        catch (COMException ex)
        {
            _logger.LogWarning(ex, "COM error during outbound firewall check");
            return new DiagnosticResult { Passed = true, Message = string.Format(R.Could_Not_Check_Outbound_Firewall, $"COM Error: {ex.Message}") };
        }
        catch (UnauthorizedAccessException ex)
        {
            _logger.LogWarning(ex, "Access denied during outbound firewall check");
            return new DiagnosticResult { Passed = true, Message = string.Format(R.Could_Not_Check_Outbound_Firewall, $"Access Denied: {ex.Message}") };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "General error during outbound firewall check");
            return new DiagnosticResult { Passed = true, Message = string.Format(R.Could_Not_Check_Outbound_Firewall, ex.Message) };
        }
    }

    /// <summary>
    /// Server-side counterpart: passes only when an enabled inbound allow rule with Protocol 6
    /// lists the port among its local ports. Unlike the outbound check, every inability to check,
    /// including missing COM, fails the result.
    /// </summary>
    public DiagnosticResult CheckServerFirewall(int port)
    {
        if (!IsComAvailable)
        {
            return new DiagnosticResult { Passed = false, Message = R.Firewall_Check_Failed + " (COM not available)" };
        }

        try
        {
            NetFwTypeLib.INetFwPolicy2? firewallPolicy = null;
            NetFwTypeLib.INetFwRules? firewallRules = null;
            try
            {
                firewallPolicy = GetFirewallPolicy();
                if (firewallPolicy == null)
                {
                    return new DiagnosticResult { Passed = false, Message = R.Firewall_Check_Failed + " (Policy unavailable)" };
                }

                firewallRules = firewallPolicy.Rules;
                if (firewallRules == null)
                {
                    return new DiagnosticResult { Passed = false, Message = R.Firewall_Check_Failed + " (Rules unavailable)" };
                }

                var portStr = port.ToString();
                foreach (NetFwTypeLib.INetFwRule rule in firewallRules)
                {
                    if (rule == null) continue;
                    try
                    {
                        // Direction must be inbound and the action allow. Block rules are not
                        // looked at by this method.
                        if (!rule.Enabled || rule.Direction != NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN)
                            continue;
                        if (rule.Protocol != 6)
                            continue;
                        if (rule.Action != NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW)
                            continue;

                        var localPorts = rule.LocalPorts;
                        if (localPorts == null)
                            continue;
                            
                        // Matches "*", the exact port, or the port as a whole entry of a comma
                        // list. A port that sits inside a range is not found.
                        if (localPorts == "*" || localPorts == portStr || localPorts.Split(',').Any(p => p.Trim() == portStr))
                        {
                            return new DiagnosticResult { Passed = true, Message = string.Format(R.Firewall_Rule_Configured, port, rule.Name) };
                        }
                    }
                    catch (COMException)
                    {
                    }
                    finally
                    {
                        // Property-read failures in the catch above are swallowed without logging.
                        // The rule is still released here and the loop moves on.
                        ReleaseComObject(rule);
                    }
                }

                // Reached when no rule matched, including when the collection is empty.
                return new DiagnosticResult { Passed = false, Message = string.Format(R.No_Firewall_Rule_Found, port) };
            }
            finally
            {
                ReleaseComObject(firewallRules);
                ReleaseComObject(firewallPolicy);
            }
        }
        catch (COMException ex)
        {
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Firewall_Check_Failed, $"COM Error: {ex.Message}") };
        }
        catch (UnauthorizedAccessException ex)
        {
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Firewall_Check_Failed, $"Access Denied: {ex.Message}") };
        }
        catch (Exception ex)
        {
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Firewall_Check_Failed, ex.Message) };
        }
    }

    public DiagnosticResult CheckServerBinding(int port)
    {
        try
        {
            var properties = IPGlobalProperties.GetIPGlobalProperties();
            var listeners = properties.GetActiveTcpListeners();
            
            var isBoundToAllInterfaces = false;
            var isBoundToLocalhost = false;
            
            foreach (var listener in listeners)
            {
                if (listener.Port == port)
                {
                    if (listener.Address.Equals(System.Net.IPAddress.Any) || listener.Address.Equals(System.Net.IPAddress.IPv6Any))
                    {
                        isBoundToAllInterfaces = true;
                        // Breaks only on a wildcard match. A loopback hit keeps scanning, so a
                        // later wildcard listener on the same port still wins.
                        break;
                    }
                    else if (listener.Address.Equals(System.Net.IPAddress.Loopback) || listener.Address.Equals(System.Net.IPAddress.IPv6Loopback))
                    {
                        isBoundToLocalhost = true;
                    }
                }
            }
            
            if (isBoundToAllInterfaces)
            {
                return new DiagnosticResult { Passed = true, Message = string.Format(R.Application_Bound_All_Interfaces, port) };
            }
            else if (isBoundToLocalhost)
            {
                return new DiagnosticResult { Passed = false, Message = string.Format(R.Application_Bound_Localhost_Only, port) };
            }
            else
            {
                return new DiagnosticResult { Passed = false, Message = string.Format(R.No_Application_Listening, port) };
            }
        }
        catch (Exception ex)
        {
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Server_Binding_Check_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Adds an outbound allow rule, Protocol 6, narrowed to the server's host and port, unless a
    /// matching enabled rule already exists. Failures are only logged; nothing is returned to the
    /// caller.
    /// </summary>
    public void CreateOutboundAllowRule(Uri serverUri)
    {
        if (!IsComAvailable)
        {
            _logger.LogWarning("Failed to create outbound rule for {ServerUri}: COM not available", serverUri);
            return;
        }

        NetFwTypeLib.INetFwPolicy2? firewallPolicy = null;
        NetFwTypeLib.INetFwRules? firewallRules = null;
        NetFwTypeLib.INetFwRule? newRule = null;
        try
        {
            firewallPolicy = GetFirewallPolicy();
            if (firewallPolicy == null)
            {
                _logger.LogWarning("Failed to create outbound rule for {ServerUri}: Policy unavailable", serverUri);
                return;
            }

            firewallRules = firewallPolicy.Rules;
            if (firewallRules == null)
            {
                _logger.LogWarning("Failed to create outbound rule for {ServerUri}: Rules unavailable", serverUri);
                return;
            }

            var portStr = serverUri.Port.ToString();
            var hostStr = serverUri.Host;
            
            foreach (NetFwTypeLib.INetFwRule rule in firewallRules)
            {
                if (rule == null) continue;
                try
                {
                    // A rule counts as existing only when it is enabled, outbound, allow and
                    // Protocol 6, and its RemotePorts and RemoteAddresses strings equal the port
                    // text and Uri.Host exactly. Anything broader or formatted differently does
                    // not count, and a new rule is added.
                    if (rule.Enabled && rule.Direction == NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT && 
                        rule.Protocol == 6 && rule.Action == NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW)
                    {
                        var remotePorts = rule.RemotePorts;
                        var remoteAddresses = rule.RemoteAddresses;
                        if (remotePorts == portStr && remoteAddresses == hostStr)
                        {
                            _logger.LogInformation("Allow rule already exists for {ServerUri}", serverUri);
                            return;
                        }
                    }
                }
                catch (COMException ex)
                {
                    _logger.LogWarning(ex, "COMException while enumerating firewall rules");
                }
                finally
                {
                    ReleaseComObject(rule);
                }
            }

            // The rule object is created from its ProgID at run time, through the same late-bound
            // activation GetFirewallPolicy uses.
            var netFwRuleType = Type.GetTypeFromProgID("HNetCfg.FwRule");
            if (netFwRuleType == null)
            {
                _logger.LogError("Could not access firewall rule API");
                return;
            }

            newRule = (NetFwTypeLib.INetFwRule?)Activator.CreateInstance(netFwRuleType);
            if (newRule == null)
            {
                _logger.LogError("Could not access firewall rule API");
                return;
            }

            // The name and description embed the full server URI, so each distinct URI gets its
            // own rule name.
            newRule.Name = string.Format(R.Firewall_Allow_Rule_Name, R.AppName, serverUri);
            newRule.Description = string.Format(R.Firewall_Allow_Rule_Description, serverUri);
            newRule.Protocol = 6;
            newRule.RemotePorts = portStr;
            // Uri.Host is passed through unchanged, whether it is an IP literal or a host name.
            newRule.RemoteAddresses = hostStr;
            newRule.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
            newRule.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            newRule.Enabled = true;
            newRule.InterfaceTypes = "All";

            firewallRules.Add(newRule);
            _logger.LogInformation("Created outbound firewall rule for {ServerUri}", serverUri);
            // Clearing the local after Add means the finally releases newRule only on paths that
            // never reached Add.
            newRule = null;
        }
        catch (COMException ex)
        {
            _logger.LogError(ex, "Failed to create outbound rule for {ServerUri}: COM error", serverUri);
        }
        catch (UnauthorizedAccessException ex)
        {
            _logger.LogError(ex, "Failed to create outbound rule for {ServerUri}: Access denied", serverUri);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to create outbound rule for {ServerUri}", serverUri);
        }
        finally
        {
            ReleaseComObject(newRule);
            ReleaseComObject(firewallRules);
            ReleaseComObject(firewallPolicy);
        }
    }

    /// <summary>
    /// Adds an inbound allow rule, Protocol 6, for the local port on all interface types. No lookup
    /// for an existing rule is made before Add, and nothing is returned to the caller.
    /// </summary>
    public void CreateFirewallRule(int port)
    {
        if (!IsComAvailable)
        {
            _logger.LogWarning("Failed to create firewall rule for port {Port}: COM not available", port);
            return;
        }

        // Called inside the try, so an exception from GetFirewallPolicy is logged here.
        NetFwTypeLib.INetFwPolicy2? firewallPolicy = null;
        try
        {
            firewallPolicy = GetFirewallPolicy();
            var netFwRuleType = Type.GetTypeFromProgID("HNetCfg.FwRule");
            if (netFwRuleType == null)
            {
                _logger.LogError("Could not access firewall rule API");
                return;
            }

            var newRule = (NetFwTypeLib.INetFwRule?)Activator.CreateInstance(netFwRuleType);
            // Throws ArgumentNullException when activation yields null. The catch below logs it
            // like any other failure.
            ArgumentNullException.ThrowIfNull(newRule, nameof(newRule));
            newRule.Name = string.Format(R.Firewall_Inbound_Rule_Name, R.AppName, port);
            newRule.Description = string.Format(R.Firewall_Inbound_Rule_Description, port);
            newRule.Protocol = 6;
            newRule.LocalPorts = port.ToString();
            newRule.Direction = NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
            newRule.Action = NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
            newRule.Enabled = true;
            newRule.InterfaceTypes = "All";

            var rules = firewallPolicy.Rules;
            rules.Add(newRule);
            _logger.LogInformation("Created firewall rule for port {Port}", port);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to create firewall rule for port {Port}", port);
        }
        finally
        {
            ReleaseComObject(firewallPolicy);
        }
    }
    /// <summary>
    /// Turns the current user's proxy flag off by writing ProxyEnable = 0. ProxyServer and the
    /// other values stay as they were, so turning the flag back on restores the previous server.
    /// </summary>
    public void DisableProxy()
    {
        if (FilesHelper.IsUwp())
        {
            _logger.LogInformation("Proxy disable not supported in UWP environments.");
            return;
        }
        try
        {
            // The second argument opens the key writable. A read-only key would make SetValue
            // throw UnauthorizedAccessException.
            using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", true);
            if (key == null)
            {
                _logger.LogWarning("Could not access registry for proxy disable");
                return;
            }
            key.SetValue("ProxyEnable", 0, Microsoft.Win32.RegistryValueKind.DWord);
            _logger.LogInformation("Proxy disabled successfully");
            _logger.LogInformation(R.Proxy_Restart_Warning);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to disable proxy");
        }
    }

    public DiagnosticResult CheckNamespaceReservation(int port)
    {
        try
        {
            var startInfo = new ProcessStartInfo
            {
                FileName = "netsh",
                Arguments = "http show urlacl",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using var process = Process.Start(startInfo);
            if (process == null)
            {
                return new DiagnosticResult { Passed = false, Message = R.Could_Not_Check_Namespace_Reservation };
            }
            // Standard output is read to the end before WaitForExit, so the child cannot block on
            // a full pipe while this process waits for it.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            var expectedUrl = $"http://*:{port}/";
            if (output.Contains(expectedUrl, StringComparison.OrdinalIgnoreCase))
            {
                return new DiagnosticResult { Passed = true, Message = string.Format(R.Namespace_Reservation_Configured, port) };
            }
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Namespace_Reservation_Not_Found, port) };
        }
        catch (Exception ex)
        {
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Namespace_Reservation_Check_Failed, ex.Message) };
        }
    }

    public DiagnosticResult ConfigureNamespaceReservation(int port)
    {
        try
        {
            if (!IsAdministrator())
            {
                return new DiagnosticResult { Passed = false, Message = R.Requires_Administrator_Privileges };
            }
            
            // The account name is quoted in the netsh argument below, so a name containing spaces
            // stays a single value.
            var currentUser = WindowsIdentity.GetCurrent().Name;

            var deleteStartInfo = new ProcessStartInfo
            {
                FileName = "netsh",
                Arguments = $"http delete urlacl url=\"http://*:{port}/\"",
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var deleteProcess = Process.Start(deleteStartInfo))
            {
                // Waits at most 10000 ms. The null-conditional covers Process.Start returning
                // null.
                deleteProcess?.WaitForExit(10000);
            }
            
            var addStartInfo = new ProcessStartInfo
            {
                FileName = "netsh",
                Arguments = $"http add urlacl url=\"http://*:{port}/\" user=\"{currentUser}\" listen=yes",
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            
            using var process = Process.Start(addStartInfo);
            if (process == null)
            {
                return new DiagnosticResult { Passed = false, Message = R.Failed_To_Configure_Namespace_Reservation };
            }
            var output = process.StandardOutput.ReadToEnd();
            var error = process.StandardError.ReadToEnd();
            // If netsh has not exited within 10000 ms, reading ExitCode throws, and the catch
            // reports the failure.
            process.WaitForExit(10000);

            if (process.ExitCode == 0)
            {
                _logger.LogInformation("Namespace reservation configured for port {Port}", port);
                return new DiagnosticResult { Passed = true, Message = string.Format(R.Namespace_Reservation_Created, port) };
            }
            // The failure text is taken from standard error, falling back to standard output when
            // error is empty or whitespace.
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Failed_To_Configure_Namespace_Reservation_With_Error, string.IsNullOrWhiteSpace(error) ? output : error) };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to configure namespace reservation for port {Port}", port);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Failed_To_Configure_Namespace_Reservation_With_Error, ex.Message) };
        }
    }

    /// <summary>
    /// Asks the local router for its port mappings and passes when a TCP mapping's private port
    /// equals the given port, reporting that mapping's public port. Discovery tries UPnP first and
    /// falls back to NAT-PMP after any UPnP exception. When both throw, the no-device result is
    /// returned.
    /// </summary>
    public async Task<DiagnosticResult> CheckPortMapping(int port)
    {
        try
        {
            var discoverer = new NatDiscoverer();
            // Each discovery attempt gets its own 10 s budget, so the NAT-PMP fallback still
            // runs after a UPnP search that used its whole budget.
            using var cts = new CancellationTokenSource(10000);
            
            NatDevice? device = null;
            try
            {
                device = await discoverer.DiscoverDeviceAsync(PortMapper.Upnp, cts);
            }
            catch
            {
                try
                {
                    using var pmpCts = new CancellationTokenSource(10000);
                    device = await discoverer.DiscoverDeviceAsync(PortMapper.Pmp, pmpCts);
                }
                catch
                {
                    return new DiagnosticResult { Passed = false, Message = R.No_UPnP_Device_Found };
                }
            }
            
            var mappings = await device.GetAllMappingsAsync();
            // Only the first matching TCP mapping is used; UDP mappings on the same port are
            // ignored.
            var mapping = mappings.FirstOrDefault(m => m.PrivatePort == port && m.Protocol == Protocol.Tcp);
            if (mapping != null)
            {
                return new DiagnosticResult { Passed = true, Message = string.Format(R.Port_Mapping_Configured, port, mapping.PublicPort) };
            }
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Port_Mapping_Not_Found, port) };
        }
        catch (Exception ex)
        {
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Port_Mapping_Check_Failed, ex.Message) };
        }
    }

    /// <summary>
    /// Asks the discovered router to forward a TCP port to this machine. Device discovery works the
    /// same way as in CheckPortMapping: UPnP first, then NAT-PMP, each with its own 10000 ms
    /// source.
    /// </summary>
    public async Task<DiagnosticResult> CreatePortMapping(int port)
    {
        try
        {
            var discoverer = new NatDiscoverer();
            using var cts = new CancellationTokenSource(10000);
            
            NatDevice? device = null;
            try
            {
                device = await discoverer.DiscoverDeviceAsync(PortMapper.Upnp, cts);
            }
            catch
            {
                try
                {
                    using var pmpCts = new CancellationTokenSource(10000);
                    device = await discoverer.DiscoverDeviceAsync(PortMapper.Pmp, pmpCts);
                }
                catch
                {
                    return new DiagnosticResult { Passed = false, Message = R.No_UPnP_Device_Found };
                }
            }
            
            // The arguments are protocol, private port, public port, lifetime and description.
            // Both ports are set to port, so e.g. 8080 forwards public 8080 to private 8080.
            var mapping = new Mapping(Protocol.Tcp, port, port, 1000000, R.Port_Forwarding_Description);
            await device.CreatePortMapAsync(mapping);
            _logger.LogInformation("Port mapping created for port {Port}", port);
            return new DiagnosticResult { Passed = true, Message = string.Format(R.Port_Mapping_Created, port) };
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to create port mapping for port {Port}", port);
            return new DiagnosticResult { Passed = false, Message = string.Format(R.Failed_To_Create_Port_Mapping, ex.Message) };
        }
    }

    /// <summary>
    /// Runs CheckComAvailability on the first access to IsComAvailable and caches the result for
    /// the life of the process, shared by all instances. Lazy&lt;T&gt; in its default mode runs the
    /// factory once even when first accesses are concurrent. A later change in COM registration is
    /// not seen.
    /// </summary>
    private static readonly Lazy<bool> _isComAvailable = new(CheckComAvailability);

    /// <summary>
    /// Returns true only if the firewall policy ProgID resolves to a type. No instance is created,
    /// so activation can still fail later in GetFirewallPolicy. Every exception, including ones not
    /// named in the specific catches, yields false.
    /// </summary>
    private static bool CheckComAvailability()
    {
        if (FilesHelper.IsUwp())
        {
            return false;
        }
        try
        {
            var type = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            return type != null;
        }
        catch (COMException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
        catch (PlatformNotSupportedException)
        {
            return false;
        }
        catch
        {
            return false;
        }
    }

    private static bool IsComAvailable => _isComAvailable.Value;

    /// <summary>
    /// Drops the runtime callable wrapper's reference count to zero, skipping null and non-COM
    /// values and swallowing any error. After this call the wrapper is unusable, so callers release
    /// an object only when done with it, and release child objects before their parent.
    /// </summary>
    private static void ReleaseComObject(object? comObject)
    {
        if (comObject == null) return;
        try
        {
            if (Marshal.IsComObject(comObject))
            {
                Marshal.FinalReleaseComObject(comObject);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns the host itself when it is an IP literal; otherwise returns the first address from a
    /// synchronous DNS lookup. An empty result and any lookup exception both give null. The first
    /// address may be IPv6, in which case IsSameSubnet finds no match.
    /// </summary>
    private System.Net.IPAddress? GetServerIpAddress(Uri serverUri)
    {
        var host = serverUri.Host;
        if (System.Net.IPAddress.TryParse(host, out var ip))
            return ip;
        try
        {
            var hostEntry = System.Net.Dns.GetHostAddresses(host);
            return hostEntry.FirstOrDefault();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Collects IPv4 unicast addresses of interfaces that are up and not loopback. IPv6 addresses
    /// are left out, so an IPv6-only machine yields an empty list.
    /// </summary>
    private List<System.Net.IPAddress> GetActiveClientIpAddresses()
    {
        var ips = new List<System.Net.IPAddress>();
        var interfaces = NetworkInterface.GetAllNetworkInterfaces();
        foreach (var ni in interfaces)
        {
            if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            {
                var properties = ni.GetIPProperties();
                foreach (var ipInfo in properties.UnicastAddresses)
                {
                    if (ipInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ips.Add(ipInfo.Address);
                    }
                }
            }
        }
        return ips;
    }

    /// <summary>
    /// Creates a new policy COM object on each call. The caller owns it and passes it to
    /// ReleaseComObject when finished.
    /// </summary>
    private NetFwTypeLib.INetFwPolicy2? GetFirewallPolicy()
    {
        try
        {
            var type = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            if (type == null)
            {
                return null;
            }
            return (NetFwTypeLib.INetFwPolicy2?)Activator.CreateInstance(type);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, R.Could_Not_Access_Windows_Firewall_API);
            // Because the wrapper is a plain Exception, callers' COMException and
            // UnauthorizedAccessException handlers do not catch it; their general catch does.
            throw new Exception(R.Could_Not_Access_Windows_Firewall_API, ex);
        }
    }

    private bool IsSameSubnet(System.Net.IPAddress ip1, System.Net.IPAddress ip2)
    {
        var bytes1 = ip1.GetAddressBytes();
        var bytes2 = ip2.GetAddressBytes();
        if (bytes1.Length != bytes2.Length) return false;
        if (bytes1.Length == 4)
        {
            return bytes1[0] == bytes2[0] && bytes1[1] == bytes2[1] && bytes1[2] == bytes2[2];
        }
        return false;
    }

    private string GetSubnetString(System.Net.IPAddress ip)
    {
        var bytes = ip.GetAddressBytes();
        if (bytes.Length == 4)
        {
            return $"{bytes[0]}.{bytes[1]}.{bytes[2]}.0/24";
        }
        return "unknown";
    }

    /// <summary>
    /// Checks whether the current Windows identity is in the built-in Administrators role. Any
    /// exception, such as one from running on a platform without Windows identities, gives false.
    /// Under UAC, a non-elevated process of an administrator account reports false.
    /// </summary>
    public bool IsAdministrator()
    {
        try
        {
            using var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        catch
        {
            return false;
        }
    }

}
