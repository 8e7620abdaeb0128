/*
 * Command-line entry point that runs selected network checks and fixes against a target given as a
 * URI, a port or both, and logs each result to the console. Main stops unless the diagnostics
 * service reports administrator rights. It then hands the arguments to ConsoleAppFramework, which
 * binds options to RunDiagnostics parameters. RunDiagnostics works out the effective port and
 * expands the check-all and fix-all shortcuts. It then runs every enabled check in a fixed order,
 * followed by every enabled fix, and folds failures into one exit code.
 */
using galneTra.App.Network.Diagnostics;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Security.Principal;

namespace galneTra.App.Network;

/// <summary>
/// Network diagnostics CLI application for troubleshooting connectivity issues.
/// </summary>
public static class Program
{
    /// <summary>
    /// The logger is built on first use, and the filter lets Information-level messages for the
    /// "NetworkDiagnosticsService" category reach the console provider.
    /// </summary>
    private static readonly Lazy<ILogger> _loggerLazy = new(() =>
    {
        var factory = LoggerFactory.Create(builder =>
        {
            builder.AddFilter("NetworkDiagnosticsService", LogLevel.Information)
                   .AddConsole();
        });
        return factory.CreateLogger("NetworkDiagnosticsService");
    });

    private static ILogger _logger => _loggerLazy.Value;
    /// <summary>
    /// This initializer reads _logger, which creates the lazy logger during class initialization,
    /// so the service and Program log through the same instance.
    /// </summary>
    private static readonly NetworkDiagnosticsService _diagnostics = new(_logger);

    public static async Task<int> Main(string[] args)
    {
        // Check for administrator privileges
        if (!_diagnostics.IsAdministrator())
        {
            _logger.LogError("ERROR: This application requires Administrator privileges.");
            _logger.LogError("Please run this application as Administrator.");
            // The check runs before any argument handling, so even help output needs elevation.
            return 1;
        }

        _logger.LogInformation("=== Network Diagnostics Tool ===");

        var app = ConsoleAppFramework.ConsoleApp.Create();
        // The empty command name makes RunDiagnostics the root command, and its parameters become
        // the options such as --uri, --port and --check-all.
        app.Add("", RunDiagnostics);
        await app.RunAsync(args);
        // The framework stores the handler's int result in Environment.ExitCode, which is passed
        // on here as the process result.
        return Environment.ExitCode;
    }

    /// <summary>
    /// Returns 0 when every check or configuration that reports a result passes, and 1 otherwise.
    /// Fixes that return nothing, and the proxy check, never change the result.
    /// </summary>
    public static async Task<int> RunDiagnostics(
        string? uri = null,
        int? port = null,
        bool checkAll = false,
        bool fixAll = false,
        bool checkFirewallIn = false,
        bool checkBinding = false,
        bool checkConnectivity = false,
        bool checkDns = false,
        bool checkNetwork = false,
        bool checkProxy = false,
        bool checkFirewallOut = false,
        bool checkNamespaceReservation = false,
        bool checkPortMapping = false,
        bool createFirewallIn = false,
        bool createFirewallOut = false,
        bool disableProxy = false,
        bool configureNamespaceReservation = false,
        bool createPortMapping = false
    )
    {
        var hasErrors = false;
        Uri? serverUri = null;

        // Parse server URL if provided
        if (!string.IsNullOrEmpty(uri))
        {
            // Only absolute URIs pass, so a bare host such as "localhost" fails here and the
            // method exits with 1.
            if (!Uri.TryCreate(uri, UriKind.Absolute, out serverUri))
            {
                _logger.LogError("ERROR: Invalid URI format.");
                return 1;
            }
        }

        // Set effective port
        if (serverUri == null && !port.HasValue)
        {
            _logger.LogError("ERROR: Either --uri or --port must be specified.");
            return 1;
        }

        var effectivePort = port ?? serverUri!.Port;

        _logger.LogInformation($"Target: {serverUri?.ToString() ?? $"Port {effectivePort}"}");

        // Handle --check-all flag
        if (checkAll)
        {
            // These flags only switch checks on. Checks that need a host still skip when no URI
            // was given.
            checkFirewallIn       = true;
            checkBinding          = true;
            checkConnectivity     = true;
            checkDns              = true;
            checkNetwork          = true;
            checkProxy            = true;
            checkFirewallOut      = true;
            checkNamespaceReservation = true;
            checkPortMapping      = true;
        }

        // Handle --fix-all flag
        if (fixAll)
        {
            // This turns on every fix, and the fixes run after all the checks.
            createFirewallIn                  = true;
            createFirewallOut                 = true;
            disableProxy                      = true;
            configureNamespaceReservation      = true;
            createPortMapping                 = true;
        }

        // Check inbound firewall
        if (checkFirewallIn)
        {
            _logger.LogInformation("=== Checking Inbound Firewall ===");
            var result = _diagnostics.CheckServerFirewall(effectivePort);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            // Plain assignment matches the OR used below because this is the first check that can
            // run, so hasErrors is still false.
            hasErrors = !result.Passed;
        }

        // Check server binding
        if (checkBinding)
        {
            _logger.LogInformation("=== Checking Server Binding ===");
            var result = _diagnostics.CheckServerBinding(effectivePort);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            // OR-ing makes any earlier failure stick through the rest of the run.
            hasErrors = hasErrors || !result.Passed;
        }

        // Check port connectivity
        if (checkConnectivity && serverUri != null)
        {
            _logger.LogInformation("=== Checking Port Connectivity ===");
            var result = await _diagnostics.CheckPortConnectivity(serverUri);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;
        }

        // Check DNS resolution
        IPAddress? resolvedIp = null;
        // With only a port given, this check and the other host checks are skipped without any log
        // line.
        if (checkDns && serverUri != null)
        {
            _logger.LogInformation("=== Checking DNS Resolution ===");
            var result = await _diagnostics.CheckDnsResolution(serverUri);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;

            // Resolve IP for further checks
            if (result.Passed)
            {
                // After DNS succeeds, an IP literal host is used directly. Otherwise the first
                // address from a new lookup is kept, and a failed lookup leaves resolvedIp null.
                if (IPAddress.TryParse(serverUri.Host, out var ip))
                {
                    resolvedIp = ip;
                }
                else
                {
                    try
                    {
                        var addresses = await Dns.GetHostAddressesAsync(serverUri.Host);
                        resolvedIp = addresses.FirstOrDefault();
                    }
                    catch { }
                }
            }
        }

        // Check network location
        if (checkNetwork && serverUri != null)
        {
            _logger.LogInformation("=== Checking Network Location ===");
            
            // The address from the DNS step is reused when that step ran and succeeded. Otherwise
            // the host is resolved here in the same way.
            if (resolvedIp == null)
            {
                if (IPAddress.TryParse(serverUri.Host, out var ip))
                {
                    resolvedIp = ip;
                }
                else
                {
                    try
                    {
                        var addresses = await Dns.GetHostAddressesAsync(serverUri.Host);
                        resolvedIp = addresses.FirstOrDefault();
                    }
                    catch { }
                }
            }

            if (resolvedIp != null)
            {
                // The resolved address only decides whether this check runs, because the check
                // itself receives the URI, not the IP.
                var result = _diagnostics.CheckNetworkLocation(serverUri);
                _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
                hasErrors = hasErrors || !result.Passed;
            }
            else
            {
                _logger.LogInformation("[FAIL] Could not resolve IP address for network location check");
                // A host that cannot be resolved counts as a failure even though the check never
                // ran.
                hasErrors = true;
            }
        }

        // Check proxy
        if (checkProxy)
        {
            _logger.LogInformation("=== Checking Proxy Settings ===");
            var result = _diagnostics.CheckProxySettings();
            // A proxy finding is logged as WARN and does not change hasErrors.
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[WARN] {result.Message}");
        }

        // Check outbound firewall
        if (checkFirewallOut && serverUri != null)
        {
            _logger.LogInformation("=== Checking Outbound Firewall ===");
            var result = _diagnostics.CheckOutboundFirewall(serverUri);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;
        }

        // Check namespace reservation
        if (checkNamespaceReservation)
        {
            _logger.LogInformation("=== Checking Namespace Reservation ===");
            var result = _diagnostics.CheckNamespaceReservation(effectivePort);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;
        }

        // Check port mapping
        if (checkPortMapping)
        {
            _logger.LogInformation("=== Checking Port Mapping ===");
            var result = await _diagnostics.CheckPortMapping(effectivePort);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;
        }

        // Create firewall rule (Inbound)
        if (createFirewallIn)
        {
            _logger.LogInformation("=== Creating Inbound Firewall Rule ===");
            // No result is read from this call, from the outbound rule call or from DisableProxy,
            // so these fixes never affect the exit code.
            _diagnostics.CreateFirewallRule(effectivePort);
        }

        // Create outbound firewall rule
        if (createFirewallOut && serverUri != null)
        {
            _logger.LogInformation("=== Creating Outbound Firewall Rule ===");
            _diagnostics.CreateOutboundAllowRule(serverUri);
        }

        // Disable proxy
        if (disableProxy)
        {
            _logger.LogInformation("=== Disabling Proxy ===");
            _diagnostics.DisableProxy();
        }

        // Configure namespace reservation
        if (configureNamespaceReservation)
        {
            _logger.LogInformation("=== Configuring Namespace Reservation ===");
            // Namespace reservation and port mapping fixes report results, so their failures count
            // toward the exit code like checks.
            var result = _diagnostics.ConfigureNamespaceReservation(effectivePort);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;
        }

        // Create port mapping
        if (createPortMapping)
        {
            _logger.LogInformation("=== Creating Port Mapping ===");
            var result = await _diagnostics.CreatePortMapping(effectivePort);
            _logger.LogInformation(result.Passed ? $"[PASS] {result.Message}" : $"[FAIL] {result.Message}");
            hasErrors = hasErrors || !result.Passed;
        }

        _logger.LogInformation("=== Diagnostics Complete ===");
        return hasErrors ? 1 : 0;
    }
}
