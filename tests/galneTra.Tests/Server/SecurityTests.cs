/*
 * Drives the server's account, sign-in, permission, audit, approval, backup and encryption
 * behaviour over HTTP, asserting on status codes and JSON bodies. SecurityTests shares the
 * "server" collection fixture, so it uses a fresh e-mail from Email for every account it creates,
 * which keeps its tests apart on one database. The organization test builds and disposes its own
 * ServerFixture instead. RootServer is a class fixture that signs in a first account and creates
 * the Root organization before RootSecurityTests runs, and its Lines helper parses
 * newline-delimited JSON lists for all the classes. GoogleSignInTests starts a separate server
 * process configured against the Gateways fixture.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>Accounts, sign-in, permissions, audits and backups through the real routes.</summary>
[Collection("server")]
public class SecurityTests(ServerFixture server)
{
    static string Email(string name) => $"{name}-{Guid.NewGuid():N}@security.test";

    /// <summary>
    /// Fails the test unless login answers 200, then returns the parsed body for callers to read id
    /// and token. The default password is the fixture's shared one, which the accounts made by
    /// SignedInClient must accept for these calls to pass.
    /// </summary>
    async Task<JsonElement> Login(string email, string password = ServerFixture.Password)
    {
        // The fixture's shared client carries no credentials, as the 401 check in the first test
        // shows, so this login is anonymous.
        var response = await server.Client.PostAsJsonAsync("api/account/login", new { email, password });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    [Fact]
    public async Task Sign_up_log_in_and_read_the_account_by_header_query_and_cookie()
    {
        var email = Email("reader");
        using var client = await server.SignedInClient(email);
        // SignedInClient already gives an authorised client; logging in again only yields the id
        // and a token that are replayed by hand below.
        var login = await Login(email);
        var id = login.GetProperty("id").GetString();
        var token = login.GetProperty("token").GetString();

        var account = await client.GetFromJsonAsync<JsonElement>($"api/account?id={id}");
        Assert.Equal(email, account.GetProperty("email").GetString());

        // The login token is replayed on the anonymous client, first as the a query parameter and
        // then as a cookie named a. The last request, with neither, must get 401, which shows the
        // earlier successes came from the token and not from the id alone.
        Assert.Equal(HttpStatusCode.OK, (await server.Client.GetAsync($"api/account?id={id}&a={token}")).StatusCode);
        var withCookie = new HttpRequestMessage(HttpMethod.Get, $"api/account?id={id}");
        withCookie.Headers.Add("Cookie", $"a={token}");
        Assert.Equal(HttpStatusCode.OK, (await server.Client.SendAsync(withCookie)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await server.Client.GetAsync($"api/account?id={id}")).StatusCode);

        // The address is escaped because it travels in a query string; the id found must equal the
        // one from the login.
        var byEmail = await client.GetFromJsonAsync<JsonElement>($"api/account/by_email?email={Uri.EscapeDataString(email)}");
        Assert.Equal(id, byEmail.GetProperty("id").GetString());
    }

    [Fact]
    public async Task A_second_sign_up_a_wrong_password_and_an_unknown_email_are_refused()
    {
        var email = Email("twice");
        using var _ = await server.SignedInClient(email);

        // This address was already registered by SignedInClient, so the sign-up must be refused
        // with 400 and an "already exists" message.
        var again = await server.Client.PostAsJsonAsync("api/account/signup", new { email, password = ServerFixture.Password, firstName = "A", lastName = "B" });
        Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
        Assert.Contains("already exists", await again.Content.ReadAsStringAsync());

        // The two cases are a real account with a wrong password and an address never registered
        // with the right password. Both must answer 400 with a body containing "incorrect".
        foreach (var (who, password) in new[] { (email, "wrong-password"), (Email("nobody"), ServerFixture.Password) })
        {
            var refused = await server.Client.PostAsJsonAsync("api/account/login", new { email = who, password });
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            Assert.Contains("incorrect", await refused.Content.ReadAsStringAsync());
        }
    }

    [Fact]
    public async Task Ten_failed_logins_lock_the_account_out()
    {
        var email = Email("locked");
        using var _ = await server.SignedInClient(email);
        // Sends ten wrong passwords in a row without checking their responses. Afterwards even the
        // correct password must be refused with a "locked out" message, and the fresh address
        // keeps the lockout away from other tests' accounts.
        for (var i = 0; i < 10; i++)
            await server.Client.PostAsJsonAsync("api/account/login", new { email, password = "wrong-password" });

        var login = await server.Client.PostAsJsonAsync("api/account/login", new { email, password = ServerFixture.Password });
        Assert.Equal(HttpStatusCode.BadRequest, login.StatusCode);
        Assert.Contains("locked out", await login.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Reloading_the_settings_needs_a_signed_in_account()
    {
        // The POST has no body. The anonymous client must get 401, while a signed-in account that
        // was granted nothing is accepted.
        Assert.Equal(HttpStatusCode.Unauthorized, (await server.Client.PostAsync("api/setting/reload", null)).StatusCode);
        using var client = await server.SignedInClient(Email("reload"));
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("api/setting/reload", null)).StatusCode);
    }

    [Fact]
    public async Task A_password_patched_under_a_capitalised_path_is_changed_and_the_patch_succeeds()
    {
        var email = Email("patched");
        using var client = await server.SignedInClient(email);
        var id = (await Login(email)).GetProperty("id").GetString();

        // A JSON Patch (RFC 6902) document whose path is written /Password with a capital letter.
        // The test passes only if the server applies it to the password despite the capital, which
        // the login below proves.
        var patch = new StringContent("""[{"op":"replace","path":"/Password","value":"N3wPassw0rd!x"}]""", System.Text.Encoding.UTF8, "application/json-patch+json");
        Assert.Equal(HttpStatusCode.OK, (await client.PatchAsync($"api/account?id={id}", patch)).StatusCode);
        // Login asserts 200, so this call fails the test if the patched password was not stored.
        await Login(email, "N3wPassw0rd!x");
    }

    [Fact]
    public async Task An_account_without_permissions_is_refused_account_writes_permissions_and_backups()
    {
        // An authenticated account granted no rights in this test must get 403, not 401, on all
        // three routes.
        using var client = await server.SignedInClient(Email("nobody-special"));
        var update = await client.PutAsJsonAsync("api/account", new { firstName = "Changed" });
        Assert.Equal(HttpStatusCode.Forbidden, update.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await client.GetAsync("api/permission?entity=Account")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await client.GetAsync("api/backup_policies")).StatusCode);
    }

    [Fact]
    public async Task The_password_is_reset_with_the_signed_in_token_and_changed_by_a_patch()
    {
        var email = Email("reset");
        using var client = await server.SignedInClient(email);
        var id = (await Login(email)).GetProperty("id").GetString();

        // The request names no account, so the target comes from the client's token. The old
        // password must then fail with 400 and the new one must succeed.
        var reset = await client.PatchAsJsonAsync("api/account/reset_password", new { password = "Second1!x" });
        Assert.Equal(HttpStatusCode.OK, reset.StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await server.Client.PostAsJsonAsync("api/account/login", new { email, password = ServerFixture.Password })).StatusCode);
        await Login(email, "Second1!x");

        // Uses a lower-case /password path and an explicit HttpRequestMessage. The following login
        // shows the third password replaced the second.
        var patch = new HttpRequestMessage(HttpMethod.Patch, $"api/account?id={id}")
        {
            Content = new StringContent("""[{"op":"replace","path":"/password","value":"Third1!x"}]""", System.Text.Encoding.UTF8, "application/json-patch+json"),
        };
        Assert.Equal(HttpStatusCode.OK, (await client.SendAsync(patch)).StatusCode);
        await Login(email, "Third1!x");
    }

    [Fact]
    public async Task Forgot_password_answers_a_known_email_and_refuses_an_unknown_one()
    {
        var email = Email("forgot");
        using var _ = await server.SignedInClient(email);
        // Both requests are anonymous: the registered address answers 200 and an address never
        // registered answers 404.
        Assert.Equal(HttpStatusCode.OK, (await server.Client.PatchAsJsonAsync("api/account/forgot_password", new { email })).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await server.Client.PatchAsJsonAsync("api/account/forgot_password", new { email = Email("unknown") })).StatusCode);
    }

    [Fact]
    public async Task A_google_credential_that_does_not_validate_is_refused()
    {
        // A credential that is not a valid id token must be refused with 400 and an error whose
        // text mentions Google.
        var response = await server.Client.PostAsJsonAsync("api/account/google_auth", new { credential = "not-a-google-id-token" });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains("Google", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public void The_data_protection_keys_are_kept_in_the_local_data_folder()
    {
        // Searches the data directory recursively for key-*.xml, the file naming of ASP.NET Core
        // Data Protection's file-system key store. At least one such file must exist once the
        // server has started.
        Assert.NotEmpty(Directory.GetFiles(server.DataDirectory, "key-*.xml", SearchOption.AllDirectories));
    }

    /// <summary>Only the first account may create an organization (it is made its administrator), so this test has a
    /// server and database of its own.</summary>
    [Fact]
    public async Task An_organization_administrator_grants_reads_and_denies_a_team_permission_and_reads_the_audit_trail()
    {
        // The test takes no fixture for this server, so it starts it by hand; the finally disposes
        // it even when an assertion in Administer throws.
        var own = new ServerFixture();
        await own.InitializeAsync();
        try
        {
            await Administer(own);
        }
        finally
        {
            await own.DisposeAsync();
        }
    }

    /// <summary>
    /// Runs in order: create an organization and a team, then set team permissions and read them
    /// back. It then grants a module, inspects the audit routes, and approves the organization's
    /// pending operation.
    /// </summary>
    static async Task Administer(ServerFixture own)
    {
        using var client = await own.SignedInClient(Email("admin"));
        // The name is random so the audit description can later be matched against it exactly.
        var name = $"Security {Guid.NewGuid():N}";
        var organization = await client.PostAsJsonAsync("api/organization", new { name });
        Assert.Equal(HttpStatusCode.Created, organization.StatusCode);
        var organizationId = (await organization.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
        // The team belongs to the organization named in the query string; its id is needed by
        // every permission call below.
        var team = await client.PostAsJsonAsync($"api/team?organizationId={organizationId}", new { name = "Teachers", description = "Teachers" });
        Assert.Equal(HttpStatusCode.Created, team.StatusCode);
        var teamId = (await team.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();

        // Each action is set with PATCH and read back. The server reports Read as View, and
        // because Deny is set second, the first child must then show Deny in place of the earlier
        // grant.
        foreach (var (action, shown) in new[] { ("Read", "View"), ("Deny", "Deny") })
        {
            Assert.Equal(HttpStatusCode.OK, (await client.PatchAsync($"api/permission?team_id={teamId}&entity=School&action={action}", null)).StatusCode);
            var permission = await client.GetFromJsonAsync<JsonElement>($"api/permission?team_id={teamId}&entity=School");
            Assert.Equal(shown, permission.GetProperty("children")[0].GetProperty("action").GetString());
        }

        Assert.Equal(HttpStatusCode.OK, (await client.PatchAsync($"api/permission?team_id={teamId}&entity=AcademicsModule&action=Read", null)).StatusCode);
        // After Read on AcademicsModule, exactly one module line must exist, with its entity
        // matched case-insensitively. The module's tree must then show View for its first child.
        Assert.Equal("academicsmodule", Assert.Single(await RootServer.Lines(client, $"api/permission/modules?team_id={teamId}")).GetProperty("entity").GetString(), ignoreCase: true);
        var module = await client.GetFromJsonAsync<JsonElement>($"api/permissions?team_id={teamId}&module=AcademicsModule");
        Assert.Equal("View", module.GetProperty("children")[0].GetProperty("action").GetString());

        // The count must be positive after the creations above. The dictionary body must contain
        // "Team" as a quoted JSON string.
        Assert.True(await client.GetFromJsonAsync<int>($"api/audit/count?organization_id={organizationId}") > 0);
        Assert.Contains("\"Team\"", await client.GetStringAsync($"api/audit/dictionary?organization_id={organizationId}"));
        var filters = await client.GetFromJsonAsync<JsonElement>("api/audit/filters");
        // The first filter must carry a value property, and the fields list must map the key
        // Accounts to the value Account.
        Assert.True(filters.GetProperty("filters")[0].TryGetProperty("value", out _));
        Assert.Contains(filters.GetProperty("fields").EnumerateArray(), e => e.GetProperty("key").GetString() == "Accounts" && e.GetProperty("value").GetString() == "Account");

        // The organization's creation left a pending operation; the administrator, granted Approve, approves it.
        async Task<JsonElement> Pending() => (await RootServer.Lines(client, $"api/audits?organization_id={organizationId}")).Select(e => e.GetProperty("operation"))
            .First(e => e.GetProperty("entity").GetString() == "Organization" && e.GetProperty("entity_id").GetString() == organizationId);
        // Pending is a local function so the same lookup can run again after approval. It takes
        // the operation of each audit line and picks the first whose entity is Organization and
        // whose entity_id is this organization.
        var operation = await Pending();
        Assert.Equal("Pending", operation.GetProperty("state").GetString());
        // An organization without a description of its own is described by its name in the trail.
        Assert.Equal(name, operation.TryGetProperty("description", out var description) ? description.GetString() : null);
        // The organization's first staff line is used; Approve on Organization is granted to that
        // staff id before the operation is approved, after which its state must read Approved.
        var staffId = (await RootServer.Lines(client, $"api/staffs?organization_id={organizationId}"))[0].GetProperty("id").GetString();
        Assert.Equal(HttpStatusCode.OK, (await client.PatchAsync($"api/permission?staff_id={staffId}&entity=Organization&action=Approve", null)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.PutAsync($"api/operation/approve/{operation.GetProperty("id").GetString()}", null)).StatusCode);
        Assert.Equal("Approved", (await Pending()).GetProperty("state").GetString());
    }
}

/// <summary>A server of its own whose first account made the first (root) organization, and so administers it
/// (accounts, backups and maintenance are root-scoped rights).</summary>
public sealed class RootServer : IAsyncLifetime
{
    /// <summary>
    /// Created at construction but only started in InitializeAsync, which xUnit calls once before
    /// the first test of the class.
    /// </summary>
    public ServerFixture Server { get; } = new();
    /// <summary>
    /// Null until InitializeAsync has signed in as Email.
    /// </summary>
    public HttpClient Admin { get; private set; }
    public string Email { get; } = $"root-{Guid.NewGuid():N}@security.test";
    /// <summary>
    /// Read from the creation response; the legal profile and provider tests attach their records
    /// to it.
    /// </summary>
    public string OrganizationId { get; private set; }

    /// <summary>
    /// Order matters: the server must be running before the sign-in, and the organization must be
    /// created by this first account so that it administers the root.
    /// </summary>
    public async Task InitializeAsync()
    {
        await Server.InitializeAsync();
        Admin = await Server.SignedInClient(Email);
        var organization = await Admin.PostAsJsonAsync("api/organization", new { name = "Root" });
        Assert.Equal(HttpStatusCode.Created, organization.StatusCode);
        OrganizationId = (await organization.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();
    }

    /// <summary>
    /// Shuts the server down after the last test of the class.
    /// </summary>
    public Task DisposeAsync() => Server.DisposeAsync();

    /// <summary>
    /// Splits the body on newlines, dropping empty entries, and parses each line as its own JSON
    /// document. For example, a body of two lines yields two elements, and an empty body yields an
    /// empty list.
    /// </summary>
    public static async Task<List<JsonElement>> Lines(HttpClient client, string uri) =>
        (await client.GetStringAsync(uri)).Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonDocument.Parse(e).RootElement).ToList();
}

/// <summary>What the root organization's administrator may do: update accounts, back up and restore the database,
/// approve, and keep [Encrypted] columns encrypted.</summary>
public class RootSecurityTests(RootServer root) : IClassFixture<RootServer>
{
    /// <summary>
    /// All tests share this administrator client through the class fixture, so names, backups and
    /// approvals carry over between tests.
    /// </summary>
    HttpClient Admin => root.Admin;

    /// <summary>
    /// Looks the root account up by e-mail and returns its first_name, or null when the property is
    /// absent.
    /// </summary>
    async Task<string> FirstName() => (await Admin.GetFromJsonAsync<JsonElement>($"api/account/by_email?email={Uri.EscapeDataString(root.Email)}")).TryGetProperty("first_name", out var v) ? v.GetString() : null;

    [Fact]
    public async Task The_root_administrator_updates_the_account_with_a_put_and_a_patch()
    {
        // The PUT carries no id, yet FirstName reads the root account, so the update applies to
        // the signed-in account. Field names are snake_case.
        var put = await Admin.PutAsJsonAsync("api/account", new { first_name = "Renamed", last_name = "Admin" });
        Assert.Equal(HttpStatusCode.OK, put.StatusCode);
        Assert.Equal("Renamed", await FirstName());

        // The PATCH route addresses the account by id, so the id is fetched first.
        var id = (await Admin.GetFromJsonAsync<JsonElement>($"api/account/by_email?email={Uri.EscapeDataString(root.Email)}")).GetProperty("id").GetString();
        var patch = new HttpRequestMessage(HttpMethod.Patch, $"api/account?id={id}")
        {
            Content = new StringContent("""[{"op":"replace","path":"/first_name","value":"Patched"}]""", System.Text.Encoding.UTF8, "application/json-patch+json"),
        };
        Assert.Equal(HttpStatusCode.OK, (await Admin.SendAsync(patch)).StatusCode);
        Assert.Equal("Patched", await FirstName());
    }

    [Fact]
    public async Task A_backup_is_created_listed_downloaded_restored_and_deleted()
    {
        // Sets a known name before the backup so the restore can be checked by it; this response
        // is not checked.
        await Admin.PutAsJsonAsync("api/account", new { first_name = "Before" });
        Assert.Equal(HttpStatusCode.OK, (await Admin.PostAsync("api/backup_policy", null)).StatusCode);
        // Assert.Single requires this to be the only listed backup. Its created_on is escaped once
        // and reused as date_time for download, restore and delete.
        var date = Uri.EscapeDataString(Assert.Single(await RootServer.Lines(Admin, "api/backup_policies?take=10")).GetProperty("created_on").GetString());

        var download = await Admin.GetAsync($"api/backup_policy/download?date_time={date}");
        Assert.Equal("application/zip", download.Content.Headers.ContentType?.MediaType);
        // A zip archive begins with the bytes P and K, so the first two bytes of the download must
        // equal them.
        Assert.Equal("PK"u8.ToArray(), (await download.Content.ReadAsByteArrayAsync())[..2]);

        await Admin.PutAsJsonAsync("api/account", new { first_name = "After" });
        await Task.Delay(1100); // the restore first backs up the current state, named to the second
        // Restoring the earlier backup must bring back Before, undoing the After written since.
        Assert.Equal(HttpStatusCode.OK, (await Admin.PatchAsync($"api/backup_policy/restore?date_time={date}", null)).StatusCode);
        Assert.Equal("Before", await FirstName());

        Assert.Equal(HttpStatusCode.OK, (await Admin.DeleteAsync($"api/backup_policy?date_time={date}")).StatusCode);
        // No remaining entry may carry the deleted date; others, such as the one the restore made,
        // may stay.
        Assert.DoesNotContain(await RootServer.Lines(Admin, "api/backup_policies?take=10"), e => Uri.EscapeDataString(e.GetProperty("created_on").GetString()) == date);
    }

    [Fact]
    public async Task A_legal_profile_approval_is_rejected_and_approved_and_refused_to_an_account_without_rights()
    {
        // Creating a legal profile for the root organization must give it an approval, whose id
        // the profile line exposes.
        Assert.Equal(HttpStatusCode.Created, (await Admin.PostAsJsonAsync("api/legal_profile", new { organization_id = root.OrganizationId, name = "Root Ltd" })).StatusCode);
        // Assert.Single means the test needs this to be the organization's only legal profile.
        async Task<JsonElement> Profile() => Assert.Single(await RootServer.Lines(Admin, $"api/legal_profiles?organization_id={root.OrganizationId}"));
        var approvalId = (await Profile()).GetProperty("approval_id").GetString();

        // The state is passed as a path segment with a message. Approve then turns it to Approved,
        // and an id that does not exist answers 404.
        Assert.Equal(HttpStatusCode.OK, (await Admin.PatchAsync($"api/approval/{approvalId}/Rejected?message=incomplete", null)).StatusCode);
        Assert.Equal("Rejected", (await Profile()).GetProperty("state").GetString());
        Assert.Equal(HttpStatusCode.OK, (await Admin.PutAsync($"api/approval/approve?id={approvalId}", null)).StatusCode);
        Assert.Equal("Approved", (await Profile()).GetProperty("state").GetString());
        Assert.Equal(HttpStatusCode.NotFound, (await Admin.PutAsync("api/approval/approve?id=999999", null)).StatusCode);

        // A second account without rights must get 403 on reject. The administrator's reject with
        // a message succeeds and sets Rejected again.
        using var other = await root.Server.SignedInClient($"other-{Guid.NewGuid():N}@security.test");
        Assert.Equal(HttpStatusCode.Forbidden, (await other.PutAsync($"api/approval/reject?id={approvalId}", null)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await Admin.PutAsync($"api/approval/reject?id={approvalId}&message=no", null)).StatusCode);
        Assert.Equal("Rejected", (await Profile()).GetProperty("state").GetString());
    }

    [Fact]
    public async Task An_encrypted_column_is_stored_encrypted_and_read_back_plain()
    {
        var login = $"mailer-{Guid.NewGuid():N}@school.test";
        var added = await Admin.PostAsJsonAsync("api/provider", new { organization_id = root.OrganizationId, provider = "Custom", login, password = "s3cret" });
        Assert.Equal(HttpStatusCode.Created, added.StatusCode);
        var id = (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();

        // Read back through the API, the login comes back as it was sent.
        Assert.Equal(login, (await Admin.GetFromJsonAsync<JsonElement>($"api/provider?id={id}")).GetProperty("login").GetString());
        // Exactly one db.data file must exist under the data directory. It is opened read-only
        // with Microsoft.Data.Sqlite so the test does not write to the server's database.
        var db = Directory.GetFiles(root.Server.DataDirectory, "db.data", SearchOption.AllDirectories).Single();
        using var connection = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={db};Mode=ReadOnly");
        connection.Open();
        using var command = connection.CreateCommand();
        // Reads the stored values straight from the table without the server. The JSON id is
        // parsed to a long for the integer key, and both columns must differ from what was sent.
        command.CommandText = "SELECT Login, Password FROM EmailServiceProvider WHERE Id = $id";
        command.Parameters.AddWithValue("$id", long.Parse(id));
        using var reader = command.ExecuteReader();
        Assert.True(reader.Read());
        Assert.NotEqual(login, reader.GetString(0));
        Assert.NotEqual("s3cret", reader.GetString(1));
    }
}

/// <summary>Google sign-in and the sign-up's confirmation e-mail against the stand-ins (stubs/galneTra.StandIns), on a
/// server of its own whose Auth:Google settings name the stand-in's client id and signing keys and whose e-mails go to
/// the stand-in's Infobip gateway.</summary>
public class GoogleSignInTests(CommunicationTests.Gateways standIns) : IClassFixture<CommunicationTests.Gateways>
{
    [Fact]
    public async Task A_google_id_token_makes_a_local_account_then_signs_it_in_and_a_sign_up_confirms_its_email()
    {
        // FreePort supplies a port for a separate server process. Its environment variables point
        // Google token checks and e-mail delivery at the Gateways fixture's addresses.
        var url = new Uri($"http://127.0.0.1:{ServerFixture.FreePort()}/");
        using var process = new ServerFixture().Start(url, variables: new Dictionary<string, string>
        {
            ["ASPNETCORE_Auth__Google__Key"] = "galnetra-client", ["ASPNETCORE_Auth__Google__CertificatesUrl"] = standIns.At("google/certs").AbsoluteUri,
            ["ASPNETCORE_Emailing__Infobip__Uri"] = standIns.At("infobip").AbsoluteUri, ["ASPNETCORE_Emailing__Infobip__Secret"] = "infobip-key", ["ASPNETCORE_Emailing__From"] = "school@example.org",
        });
        using var client = new HttpClient { BaseAddress = url, Timeout = TimeSpan.FromSeconds(60) };
        try
        {
            // Polls api/ready every 500 ms for up to 360 tries (about three minutes), ignoring
            // connection errors while the server starts, and stops early if the process exits. A
            // server that never gets ready fails the later requests, not this loop.
            for (var i = 0; i < 360 && !process.HasExited; i++)
            {
                try { if ((await client.GetAsync("api/ready")).IsSuccessStatusCode) break; } catch (HttpRequestException) { }
                await Task.Delay(500);
            }
            var email = $"ada-{Guid.NewGuid():N}@gmail.test";
            // Asks the Gateways fixture for an id token for this address with the audience
            // galnetra-client, which matches the configured Google key.
            var token = await (await client.PostAsJsonAsync(standIns.At("google/id_token"), new { email, aud = "galnetra-client", givenName = "Ada", familyName = "Lovelace" })).Content.ReadAsStringAsync();

            // The first call creates the local account and returns a token. The second signs the
            // same account in and must return its e-mail and given name as first_name.
            var first = await (await client.PostAsJsonAsync("api/account/google_auth", new { credential = token })).Content.ReadFromJsonAsync<JsonElement>();
            Assert.False(string.IsNullOrEmpty(first.GetProperty("token").GetString()));
            var signedIn = await client.PostAsJsonAsync("api/account/google_auth", new { credential = token });
            Assert.Equal(HttpStatusCode.OK, signedIn.StatusCode);
            var account = await signedIn.Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(email, account.GetProperty("email").GetString());
            Assert.Equal("Ada", account.GetProperty("first_name").GetString());
            Assert.False(string.IsNullOrEmpty(account.GetProperty("token").GetString()));

            // A token issued for another audience must be refused with 400.
            var foreign = await (await client.PostAsJsonAsync(standIns.At("google/id_token"), new { email, aud = "another-client" })).Content.ReadAsStringAsync();
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("api/account/google_auth", new { credential = foreign })).StatusCode);

            // The sign-up's confirmation e-mail (sent by the job runner, half a minute after the start) links its code.
            var signUp = $"confirm-{Guid.NewGuid():N}@security.test";
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("api/account/signup", new { email = signUp, password = ServerFixture.Password, first_name = "Con", last_name = "Firm" })).StatusCode);
            List<JsonElement> sent = [];
            // Checks the e-mails the Gateways fixture recorded once a second, for up to 180 tries,
            // until one is addressed to this sign-up.
            for (var i = 0; i < 180 && !sent.Any(v => v.GetProperty("to").GetString() == signUp); i++) { await Task.Delay(1000); sent = await standIns.Read("emails"); }
            // Captures the token (up to the first % or &) and the confirmation (up to a quote or
            // &) from the HTML. The token becomes the Bearer header and the confirmation the
            // verify_email body, whose answer must carry the signed-up address.
            var link = System.Text.RegularExpressions.Regex.Match(sent.First(v => v.GetProperty("to").GetString() == signUp).GetProperty("html").GetString()!, "token=([^%&]+).*?confirmation=([^\"&]+)");
            using var verify = new HttpRequestMessage(HttpMethod.Put, "api/account/verify_email") { Content = JsonContent.Create(new { confirmation = link.Groups[2].Value }) };
            verify.Headers.Authorization = new("Bearer", link.Groups[1].Value);
            var verified = await client.SendAsync(verify);
            Assert.Equal(HttpStatusCode.OK, verified.StatusCode);
            Assert.Equal(signUp, (await verified.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("email").GetString());
        }
        finally
        {
            // Kills the server process and its whole process tree whether the test passed or not.
            process.Kill(true);
        }
    }
}

/// <summary>The any-account answer the desktop reads (anonymous, no id) on a server of its own, where no one signed up yet.</summary>
[Collection("server")]
public class AnyAccountTests(OwnServer own) : IClassFixture<OwnServer>
{
    [Fact]
    public async Task Any_account_is_false_on_a_new_server_and_true_once_an_account_exists()
    {
        // Both requests are anonymous, and the answer is the bare text false or true; one
        // signed-in account is enough to turn it to true.
        Assert.Equal("false", await own.Server.Client.GetStringAsync("/api/account/any"));
        using var _ = await own.Server.SignedInClient($"any-{Guid.NewGuid():N}@security.test");
        Assert.Equal("true", await own.Server.Client.GetStringAsync("/api/account/any"));
    }
}
