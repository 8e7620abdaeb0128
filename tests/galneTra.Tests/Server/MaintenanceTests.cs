/*
 * Runs the maintenance routes as one ordered sequence against a RootServer fixture, whose Admin
 * client holds the rights these routes need. A freshly signed-in account is first refused every
 * action. The admin then turns on read-only mode, sees a write answered 503, lifts it with reset
 * and repeats the write successfully. Restart answers not supported, and stop is confirmed by
 * polling until the server no longer answers. Since stop ends the server, all of this stays in one
 * test.
 */
using System.Net;
using System.Net.Http.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>The maintenance routes, on a server of its own (the last step stops it).</summary>
public class MaintenanceTests(RootServer root) : IClassFixture<RootServer>
{
    [Fact]
    public async Task Read_only_mode_refuses_writes_until_reset_restart_is_answered_and_stop_ends_the_server()
    {
        var admin = root.Admin;
        // A second account with no maintenance rights.
        using var other = await root.Server.SignedInClient($"other-{Guid.NewGuid():N}@maintenance.test");
        foreach (var action in new[] { "read_only", "reset", "restart", "stop" })
            Assert.Equal(HttpStatusCode.Forbidden, (await other.PostAsync($"api/maintenance/{action}", null)).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/maintenance/read_only", null)).StatusCode);
        var organization = JsonContent.Create(new { name = "Second" });
        // While read-only is on, a write answers 503 instead of creating the organization.
        Assert.Equal(HttpStatusCode.ServiceUnavailable, (await admin.PostAsync("api/organization", organization)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/maintenance/reset", null)).StatusCode);
        // After reset the same write is accepted and answered 201.
        Assert.Equal(HttpStatusCode.Created, (await admin.PostAsync("api/organization", JsonContent.Create(new { name = "Second" }))).StatusCode);

        // The maintenance service holds no restart (its Restart is "not supported").
        var restart = await admin.PostAsync("api/maintenance/restart", null);
        Assert.Contains("NotSupported", await restart.Content.ReadAsStringAsync());

        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/maintenance/stop", null)).StatusCode);
        // Polls api/live every 500 ms for up to 40 seconds; a non-OK status or a failed connection
        // both count as stopped.
        var deadline = DateTime.UtcNow.AddSeconds(40);
        while (DateTime.UtcNow < deadline)
        {
            try { if ((await root.Server.Client.GetAsync("api/live")).StatusCode != HttpStatusCode.OK) return; }
            catch (HttpRequestException) { return; }
            await Task.Delay(500);
        }
        Assert.Fail("The server still answers after stop.");
    }
}
