using System.Net.Http.Headers;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>The desktop's HTTP client SDK (007) against the started server, joined as AddSdk joins it.</summary>
[Collection("server")]
public class SdkTests(ServerFixture server)
{
    readonly HttpClient _http = new() { BaseAddress = new Uri(server.BaseAddress, "api/") };

    T Client<T>() where T : notnull
    {
        var services = new ServiceCollection();
        services.AddSingleton(new Settings().JsonSetting);
        services.AddSingleton(provider => new ResilientHttpClient(_http, provider.GetRequiredService<System.Text.Json.JsonSerializerOptions>()));
        return services.AddSdk().BuildServiceProvider().GetRequiredService<T>();
    }

    [Fact]
    public async Task The_account_client_signs_up_logs_in_and_reads_the_signed_in_account()
    {
        var accounts = Client<AccountClient>();
        var email = $"sdk-{Guid.NewGuid():N}@example.com";
        await accounts.Signup(new AccountCreateForm { Email = email, Password = "secret123", FirstName = "Sam", LastName = "Sdk" });

        var signedIn = await accounts.Login(email, "secret123");
        _http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", signedIn.Token);

        var account = await accounts.Get(e => e.Id = signedIn.Id);
        Assert.Equal(email, account.Email);
    }
}
