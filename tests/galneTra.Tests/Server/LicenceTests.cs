/*
 * Checks licensing against a server started for this class by OwnServer, since the student limit
 * counts every student on that server. Principal creates one account and school on first use,
 * guarded by a semaphore, and every test reuses it. The tests fill the free plan until a student
 * is refused, trigger a key restore and an order, and read what the portal recorded through
 * Portal.Read. The last test signs licence keys in-process with a fresh key pair and checks which
 * keys the validator rejects.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// The licence check against a server of its own (the student limit counts every student on the server) and the
/// stand-in vendor portal, which listens where SdkSetting.Uri points in Development.
/// </summary>
[Collection("server")]
public class LicenceTests(OwnServer own) : IClassFixture<OwnServer>, IClassFixture<Portal>
{
    /// <summary>
    /// The server the OwnServer fixture started, not the shared collection server.
    /// </summary>
    readonly ServerFixture server = own.Server;
    /// <summary>
    /// Asserts a success status, with the code and body as the failure message; an empty body
    /// yields a default JsonElement instead of a parse error.
    /// </summary>
    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    /// <summary>
    /// Returns the entries the portal recorded under the given kind; tests compare counts taken
    /// before and after an action.
    /// </summary>
    static Task<List<JsonElement>> StandIn(string kind) => Portal.Read(kind);

    /// <summary>
    /// A one-slot semaphore, so tests running at the same time cannot both create a principal.
    /// </summary>
    static readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// Static cache of the principal, shared by every test of the class and null until the first
    /// call.
    /// </summary>
    static (HttpClient Client, string SchoolId, string OrganizationId)? _principal;

    /// <summary>The first account on the server, with the root organization and its school.</summary>
    async Task<(HttpClient Client, string SchoolId, string OrganizationId)> Principal()
    {
        await Gate.WaitAsync();
        try
        {
            // The cache is reused only while it points at this server's base address; a server at
            // another address gets a new account and school.
            if (_principal is { } principal && principal.Client.BaseAddress == server.BaseAddress) return principal;
            var client = await server.SignedInClient($"{Guid.NewGuid():N}@licence.invalid");
            // The organization name is cut to 20 characters: "Licence " is 8 of them and the first
            // 12 characters of the GUID fill the rest.
            var school = await Json(await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = $"Licence {Guid.NewGuid():N}"[..20], description = "d" } }));
            // Keeps the school id and the id of its organization, which the order test passes as
            // organizationId.
            _principal = (client, school.GetProperty("id").GetString()!, school.GetProperty("organization_id").GetString()!);
            return _principal.Value;
        }
        finally { Gate.Release(); }
    }

    /// <summary>
    /// Posts a Candidate student with a unique e-mail and returns the raw response, so callers
    /// decide which status is expected.
    /// </summary>
    Task<HttpResponseMessage> AddStudent(HttpClient client, string schoolId) => client.PostAsJsonAsync("api/student", new
    {
        school_id = schoolId, status = "Candidate",
        account = new { first_name = "Ada", last_name = "Student", email = $"{Guid.NewGuid():N}@student.invalid" },
    });

    [Fact]
    public async Task Students_past_the_free_plan_limit_are_refused_naming_the_next_plan()
    {
        var (client, schoolId, _) = await Principal();
        var plan = await Json(await client.GetAsync("api/license"));
        Assert.Equal("Free", plan.GetProperty("name").GetString());
        // Each limit names its kind in "number"; this picks the Student limit's value.
        var limit = plan.GetProperty("limits").EnumerateArray().First(e => e.GetProperty("number").GetString() == "Student").GetProperty("value").GetInt32();
        Assert.Equal(80, limit);

        // All 80 posts are sent at once and each must be Created, so the school ends exactly at
        // the limit.
        var added = await Task.WhenAll(Enumerable.Range(0, limit).Select(_ => AddStudent(client, schoolId)));
        Assert.All(added, e => Assert.Equal(HttpStatusCode.Created, e.StatusCode));

        // The 81st student must answer 402, naming the exception and the next plan in the body.
        var refused = await AddStudent(client, schoolId);
        var text = await refused.Content.ReadAsStringAsync();
        Assert.Equal(HttpStatusCode.PaymentRequired, refused.StatusCode);
        Assert.Contains("LicenseException", text);
        Assert.Contains("'Medium'", text);
    }

    [Fact]
    public async Task The_licence_restore_is_refused_by_the_portal_and_the_plan_stays_free()
    {
        var (client, _, _) = await Principal();
        // Only requests recorded after this count show that this read triggered the restore.
        var before = (await StandIn("licence_requests")).Count;

        // A signed-in read queues the restore from the portal (the task queue hands out nothing in the server's first
        // half minute: TasksSetting.StartupWait in Development).
        Assert.Equal("Free", (await Json(await client.GetAsync("api/license"))).GetProperty("name").GetString());
        // 240 tries of 250 ms is 60 seconds, which covers the queue's half-minute startup wait.
        for (var i = 0; i < 240 && (await StandIn("licence_requests")).Count == before; i++) await Task.Delay(250);

        Assert.True((await StandIn("licence_requests")).Count > before, "the portal was not asked for a key");
        // The portal refused the key, so the plan read again is still Free.
        Assert.Equal("Free", (await Json(await client.GetAsync("api/license"))).GetProperty("name").GetString());
        // The plans on sale: the portal sells none, so the code's own seed plans are listed (one JSON line each).
        var plans = (await server.Client.GetStringAsync("api/licenses")).Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Contains(plans, e => JsonDocument.Parse(e).RootElement.GetProperty("name").GetString() == "Free");
    }

    [Fact]
    public async Task A_licence_order_is_answered_unpaid_by_the_portal()
    {
        var (client, _, organizationId) = await Principal();
        var before = (await StandIn("orders")).Count;

        // Json asserts the order was accepted; its body is not used.
        await Json(await client.PostAsJsonAsync($"api/license?organizationId={organizationId}", new { items = new[] { new { quantity = 1 } } }));

        var orders = await StandIn("orders");
        Assert.True(orders.Count > before, "the portal got no order");
        // The last recorded order is the one this test placed, and it must not be marked paid.
        Assert.False(orders[^1].GetProperty("paid").GetBoolean());
        // Ordering buys nothing until the portal has the payment: the server stays on the free plan.
        Assert.Equal("Free", (await Json(await client.GetAsync("api/license"))).GetProperty("name").GetString());
    }

    /// <summary>A key signed by a key pair of the test's own, read back as the validator reads the portal's text.</summary>
    static string Signed(galneTra.Platform.ViewModels.Shared.Licenses.LicenseKey key, string privateKey, bool tamper = false)
    {
        // Serializes with the application's own JSON settings, indented, so the text has the shape
        // the validator reads.
        var options = new galneTra.Platform.Standard.Models.Settings.Settings().JsonSetting;
        options.WriteIndented = true;
        // The key becomes a mutable JSON node, so the signature property can be added after
        // signing.
        var json = JsonSerializer.SerializeToNode(key, options)!.AsObject();
        // The signature covers the key's JSON text before any signature property exists.
        var signature = new galneTra.Security.Standard.Cryptography(null!, null!).Sign(json.ToJsonString(options), privateKey);
        // With tamper set, the name changes after signing, so the text sent no longer matches what
        // was signed.
        if (tamper) json["name"] = "Unlimited";
        json[galneTra.Platform.ViewModels.Shared.Licenses.LicenseKey.SignaturePropName] = signature;
        // The returned text carries the key fields plus the signature property under the name
        // LicenseKey defines.
        return json.ToJsonString(options);
    }

    [Fact]
    public void The_validator_refuses_a_licence_whose_signature_dates_or_machine_do_not_match()
    {
        var crypto = new galneTra.Security.Standard.Cryptography(null!, null!);
        // A fresh key pair for each run; the public half goes to the validator, the private half
        // signs.
        var (privateKey, publicKey) = crypto.Generate();
        galneTra.Platform.ViewModels.Shared.Licenses.LicenseKey Key(DateTimeOffset startOn, DateTimeOffset endsOn, string machine) =>
            new() { Name = "Medium", Product = "galneTra", Machine = machine, StartOn = startOn, EndsOn = endsOn };
        // Each validator expects machine "M-1" and product "galneTra" and checks signatures with
        // the generated public key.
        galneTra.Portal.Sdk.Licensing.LicenseValidator Validator(string text) =>
            new galneTra.Portal.Sdk.Licensing.LicenseValidator(crypto, Microsoft.Extensions.Logging.Abstractions.NullLogger<galneTra.Portal.Sdk.Licensing.LicenseValidator>.Instance)
                .ForMachine("M-1").ForProduct("galneTra").WithPublicKey(publicKey).WithText(text);
        // Every key window is measured from this one instant.
        var now = DateTimeOffset.UtcNow;

        // A key that started a day ago, ends tomorrow, names M-1 and is signed with the matching
        // private key builds and keeps its name.
        Assert.Equal("Medium", Validator(Signed(Key(now.AddDays(-1), now.AddDays(1), "M-1"), privateKey)).Build(default).Name);

        // Refused in turn: a tampered name, a signature from another key pair, a window that ended
        // a day ago, a window that starts tomorrow, and machine "M-2".
        Assert.Throws<galneTra.Platform.ViewModels.Shared.Licenses.LicenseException>(() => Validator(Signed(Key(now.AddDays(-1), now.AddDays(1), "M-1"), privateKey, tamper: true)).Build(default));
        Assert.Throws<galneTra.Platform.ViewModels.Shared.Licenses.LicenseException>(() => Validator(Signed(Key(now.AddDays(-1), now.AddDays(1), "M-1"), crypto.Generate().privateKey)).Build(default));
        Assert.Throws<galneTra.Platform.ViewModels.Shared.Licenses.LicenseException>(() => Validator(Signed(Key(now.AddDays(-10), now.AddDays(-1), "M-1"), privateKey)).Build(default));
        Assert.Throws<galneTra.Platform.ViewModels.Shared.Licenses.LicenseException>(() => Validator(Signed(Key(now.AddDays(1), now.AddDays(10), "M-1"), privateKey)).Build(default));
        Assert.Throws<galneTra.Platform.ViewModels.Shared.Licenses.LicenseException>(() => Validator(Signed(Key(now.AddDays(-1), now.AddDays(1), "M-2"), privateKey)).Build(default));
    }
}
