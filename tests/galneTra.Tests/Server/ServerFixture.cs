using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Starts the built web server (projects/galneTra.App) the way the README does, on a free loopback port with its
/// own data folder, and stops it after the tests of the "server" collection.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    Process _process;

    public string DataDirectory { get; } = Directory.CreateTempSubdirectory("galneTra-tests").FullName;
    public Uri BaseAddress { get; private set; }
    public HttpClient Client { get; private set; }

    public static string AppDll
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir is not null && !File.Exists(Path.Combine(dir.FullName, "galneTra.sln"))) dir = dir.Parent;
            return Path.Combine(dir!.FullName, "projects", "galneTra.App", "bin", "Debug", "net10.0", "galneTra.App.dll");
        }
    }

    public static int FreePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    /// <param name="variables">Environment variables set last (settings as ASPNETCORE_Section__Key, or another data folder).</param>
    public Process Start(Uri url, string environment = "Development", IReadOnlyDictionary<string, string>? variables = null)
    {
        var start = new ProcessStartInfo("dotnet", [AppDll, "--urls", url.ToString()])
        {
            RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        start.Environment["ASPNETCORE_ENVIRONMENT"] = environment;
        start.Environment["DOTNET_ENVIRONMENT"] = environment;
        start.Environment["LOCALAPPDATA"] = DataDirectory;
        start.Environment["ASPNETCORE_Auth__Jwt__Secret"] = JwtSecret;
        start.Environment["XDG_DATA_HOME"] = DataDirectory;
        start.Environment["HOME"] = DataDirectory;
        foreach (var (name, value) in variables ?? new Dictionary<string, string>()) start.Environment[name] = value;
        var process = Process.Start(start)!;
        process.OutputDataReceived += (_, e) => { lock (Log) Log.Add(e.Data); };
        process.ErrorDataReceived += (_, e) => { lock (Log) Log.Add(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    public List<string> Log { get; } = [];

    /// <summary>Signs up an account with this e-mail (password <see cref="Password"/>), logs in and returns a client
    /// that sends its bearer token.</summary>
    public async Task<HttpClient> SignedInClient(string email)
    {
        (await Client.PostAsJsonAsync("api/account/signup", new { email, password = Password, firstName = "Test", lastName = "User" })).EnsureSuccessStatusCode();
        var login = await Client.PostAsJsonAsync("api/account/login", new { email, password = Password });
        login.EnsureSuccessStatusCode();
        var token = (await login.Content.ReadFromJsonAsync<System.Text.Json.JsonElement>()).GetProperty("token").GetString();
        var client = new HttpClient { BaseAddress = BaseAddress, Timeout = TimeSpan.FromSeconds(60) };
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    public const string Password = "Passw0rd!x";

    /// <summary>The signing secret (the credential store that keeps it on Windows is not here).</summary>
    static readonly string JwtSecret = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(64));

    public async Task InitializeAsync()
    {
        BaseAddress = new Uri($"http://127.0.0.1:{FreePort()}");
        _process = Start(BaseAddress);
        Client = new HttpClient { BaseAddress = BaseAddress, Timeout = TimeSpan.FromSeconds(60) };

        var deadline = DateTime.UtcNow.AddMinutes(3);
        while (DateTime.UtcNow < deadline && !_process.HasExited)
        {
            try
            {
                if ((await Client.GetAsync("api/ready")).StatusCode == HttpStatusCode.OK) return;
            }
            catch (HttpRequestException) { }
            await Task.Delay(500);
        }
        throw new InvalidOperationException("The server did not start:" + Environment.NewLine + string.Join(Environment.NewLine, Log));
    }

    public Task DisposeAsync()
    {
        if (!_process.HasExited) _process.Kill(true);
        _process.WaitForExit();
        Client.Dispose();
        return Task.CompletedTask;
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>;

/// <summary>
/// A server of the test class's own: the first organization on a server is its root, and later ones need the
/// root's write rights, so classes that build their own organizations run apart from the shared server.
/// </summary>
public sealed class OwnServer : IAsyncLifetime
{
    public ServerFixture Server { get; } = new();
    public Task InitializeAsync() => Server.InitializeAsync();
    public Task DisposeAsync() => Server.DisposeAsync();
}
