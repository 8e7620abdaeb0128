using galneTra.App.Network.Discovery.Discovered;
using Xunit;

namespace galneTra.Tests.Network;

public class DiscoveryTests
{
    [Fact]
    public async Task A_listener_on_this_machine_hears_the_beacon_a_server_broadcasts()
    {
        var discovered = new Discovered();
        await using var beacon = await discovered.StartAsync("tests/server", new Uri("http://localhost:5123"), TimeSpan.FromMilliseconds(200));
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));

        Discovered.BeaconState? heard = null;
        try
        {
            // A server started by other tests on this machine may be heard too.
            await foreach (var state in discovered.ListenAsync(timeout.Token))
            {
                if (state.Name != "tests/server") continue;
                heard = state;
                break;
            }
        }
        catch (OperationCanceledException)
        {
        }

        Assert.Equal("tests/server", heard?.Name);
        Assert.Equal(5123, heard?.Uri.Port);
    }
}
