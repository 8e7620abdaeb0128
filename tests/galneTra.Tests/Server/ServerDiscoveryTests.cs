/*
 * Checks that a beacon client, registered through the same AddServerProbe call the desktop uses,
 * finds the fixture's running server on this machine, matched by port, and reports it under the
 * machine name and user name.
 */
using galneTra.App.Network;
using galneTra.App.Network.Discovery;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace galneTra.Tests.Server;

[Collection("server")]
public class ServerDiscoveryTests(ServerFixture server)
{
    [Fact]
    public async Task A_client_on_this_machine_finds_the_started_server_by_its_beacon()
    {
        // As the desktop joins it: AddServerProbe registers the client beside the network diagnostics.
        await using var provider = new ServiceCollection().AddLogging().AddMemoryCache().AddTransient<Factory>().AddServerProbe().BuildServiceProvider();
        var client = provider.GetRequiredService<BeaconClient>();
        await client.Start();

        // Discovery runs in the background, so the loop polls every 250 ms for at most 30 seconds;
        // if no matching server ever appears, First on the next step throws and fails the test.
        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (DateTime.UtcNow < deadline && !client.GetServers().Any(e => e.Uri.Port == server.BaseAddress.Port))
            await Task.Delay(250);

        var (name, _, _) = client.GetServers().First(e => e.Uri.Port == server.BaseAddress.Port);
        Assert.Equal($"{Environment.MachineName}/{Environment.UserName}", name);
    }
}
