/*
 * Starts and probes the server as a separate process: most tests ask the shared collection server
 * for its probes, settings and Swagger output. Others start processes of their own, one in
 * Production on an empty data folder and one that must fail because its port is already taken.
 * Each process they start is killed or left to exit before the test ends.
 */
using System.Net;
using System.Net.Http.Json;
using Xunit;

namespace galneTra.Tests.Server;

[Collection("server")]
public class ServerStartTests(ServerFixture server)
{
    [Fact]
    public async Task The_probes_answer_once_the_database_is_up()
    {
        // The liveness route must answer both GET and HEAD, and readiness must answer once the
        // fixture has seen it come up.
        Assert.Equal(HttpStatusCode.OK, (await server.Client.GetAsync("api/live")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await server.Client.SendAsync(new HttpRequestMessage(HttpMethod.Head, "api/live"))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await server.Client.GetAsync("api/ready")).StatusCode);
    }

    [Fact]
    public async Task The_settings_are_served()
    {
        var setting = await server.Client.GetStringAsync("api/setting");
        // The settings text only has to contain the application name, so the check does not depend
        // on how the settings are laid out.
        Assert.Contains("galneTra", setting);
    }

    [Fact]
    public async Task Development_serves_the_swagger_document_and_ui()
    {
        var document = await server.Client.GetStringAsync("swagger/v1/swagger.json");
        Assert.Contains("/api/setting", document);
        // The error response every operation gets is keyed by its status code, as OpenAPI asks.
        Assert.DoesNotContain("\"BadRequest\":", document);
        // The Swagger UI is served under api/, not under swagger/ where the JSON document lives.
        Assert.Equal(HttpStatusCode.OK, (await server.Client.GetAsync("api/index.html")).StatusCode);
    }

    [Fact]
    public async Task Production_migrates_an_empty_database_serves_writes_and_starts_again_on_it()
    {
        // This fixture is never initialized: only Start and Log are used, so its freshly created
        // data folder stays empty until the first process migrates it.
        var own = new ServerFixture();
        var url = new Uri($"http://127.0.0.1:{ServerFixture.FreePort()}");
        using var client = new HttpClient { BaseAddress = url, Timeout = TimeSpan.FromSeconds(60) };
        // Two runs on one data folder: the first migrates an empty database, and the second starts
        // on the migrated one. Each run signs up its own e-mail, so the second write does not
        // clash with the first account.
        foreach (var email in new[] { "prod1@galnetra.invalid", "prod2@galnetra.invalid" })
        {
            using var process = own.Start(url, "Production");
            try
            {
                var deadline = DateTime.UtcNow.AddMinutes(3);
                while (!await Ready(client))
                {
                    // Fails with the collected server output if the process has exited or the
                    // three-minute deadline has passed before readiness.
                    Assert.True(!process.HasExited && DateTime.UtcNow < deadline, string.Join(Environment.NewLine, own.Log));
                    await Task.Delay(500);
                }
                (await client.PostAsJsonAsync("api/account/signup", new { email, password = ServerFixture.Password, firstName = "Pro", lastName = "Duction" })).EnsureSuccessStatusCode();
            }
            finally { process.Kill(true); process.WaitForExit(); }
        }
    }

    /// <summary>
    /// A refused connection counts as not ready yet rather than as a failure, because the process
    /// may still be binding its port.
    /// </summary>
    static async Task<bool> Ready(HttpClient client)
    {
        try { return (await client.GetAsync("api/ready")).StatusCode == HttpStatusCode.OK; }
        catch (HttpRequestException) { return false; }
    }

    [Fact]
    public async Task A_second_server_on_a_port_in_use_exits_with_409()
    {
        // Starts a second process on the port the shared server already holds; it must exit by
        // itself rather than be killed.
        using var second = server.Start(server.BaseAddress);
        // WaitForExit returns false if two minutes pass, failing here before ExitCode is read; the
        // expected code is then 409 on Windows and 409 & 0xFF = 153 elsewhere.
        Assert.True(second.WaitForExit(TimeSpan.FromMinutes(2)));
        // Main returns 409; outside Windows the system keeps the low byte of an exit code.
        Assert.Equal(OperatingSystem.IsWindows() ? 409 : 409 & 0xFF, second.ExitCode);
    }
}
