using System.Diagnostics;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// The stand-in vendor portal (stubs/galneTra.StandIns), started for a test class where SdkSetting.Uri points in
/// Development. Another run's stand-in may hold the address already: it is the same stand-in, so it serves as well.
/// </summary>
public sealed class Portal : IAsyncLifetime
{
    public static readonly Uri Uri = new("http://localhost:5000");
    Process? _process;

    public static async Task<List<JsonElement>> Read(string kind)
    {
        using var client = new HttpClient();
        return (await client.GetFromJsonAsync<List<JsonElement>>(new Uri(Uri, $"stand-in/{kind}")))!;
    }

    public async Task InitializeAsync()
    {
        var dll = Path.Combine(Path.GetDirectoryName(ServerFixture.AppDll)!, "..", "..", "..", "..", "..", "stubs", "galneTra.StandIns", "bin", "Debug", "net10.0", "galneTra.StandIns.dll");
        _process = Process.Start(new ProcessStartInfo("dotnet", [dll, "--urls", Uri.ToString()]) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        for (var i = 0; i < 60; i++)
        {
            try { await Read("orders"); return; }
            catch (HttpRequestException) { }
            await Task.Delay(250);
        }
    }

    public Task DisposeAsync()
    {
        if (_process is { HasExited: false }) _process.Kill(true);
        return Task.CompletedTask;
    }
}
