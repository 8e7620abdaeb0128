using System.Net;
using System.Net.Sockets;
using galneTra.App.Network.Diagnostics;
using Xunit;

namespace galneTra.Tests.Network;

public class NetworkDiagnosticsTests
{
    private readonly NetworkDiagnosticsService _diagnostics = new();

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public async Task A_port_with_a_listener_passes_and_one_without_fails()
    {
        var listener = new TcpListener(IPAddress.Any, 0);
        listener.Start();
        try
        {
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Assert.True(_diagnostics.CheckServerBinding(port).Passed);
            Assert.True((await _diagnostics.CheckPortConnectivity(new Uri($"http://127.0.0.1:{port}"))).Passed);
        }
        finally
        {
            listener.Stop();
        }

        var closed = FreePort();
        Assert.False(_diagnostics.CheckServerBinding(closed).Passed);
        Assert.False((await _diagnostics.CheckPortConnectivity(new Uri($"http://127.0.0.1:{closed}"))).Passed);
    }

    [Fact]
    public void A_listener_on_loopback_only_is_reported_as_not_reachable_from_the_network()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var result = _diagnostics.CheckServerBinding(((IPEndPoint)listener.LocalEndpoint).Port);
            Assert.False(result.Passed);
            Assert.NotEmpty(result.Message);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task The_cli_refuses_to_run_without_administrator_rights()
    {
        Assert.False(_diagnostics.IsAdministrator());
        Assert.Equal(1, await galneTra.App.Network.Program.Main(["--port", "80", "--check-binding"]));
    }
}
