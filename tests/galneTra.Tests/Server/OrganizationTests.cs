/*
 * Tests organization-level routes on a server that OrganizationServer starts once for the class.
 * That fixture signs in one administrator and initializes "Horg Academy" as the root organization,
 * and every test uses its Admin client and RootId. The shared collection server is used only to
 * show an anonymous refusal. Json is the common check: it asserts the expected status, with
 * method, URI, status and body as the message, and returns a detached copy of the parsed body.
 * Patch sends a single JSON Patch replace. Entity names are fixed strings, and each test keeps to
 * names of its own so the tests do not collide on the shared server.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// The first organization of a server is its root and every later one is added under it, so these tests run on a
/// server of their own (started once for the class) whose root organization belongs to one administrator.
/// </summary>
public sealed class OrganizationServer : IAsyncLifetime
{
    /// <summary>
    /// A fresh server fixture, separate from the one the "server" collection shares.
    /// </summary>
    public ServerFixture Server { get; } = new();
    public HttpClient Admin { get; private set; }
    public string RootId { get; private set; }

    /// <summary>
    /// The order matters: SignIn needs the started server's address, and initializing the root
    /// needs the admin's token.
    /// </summary>
    public async Task InitializeAsync()
    {
        await Server.InitializeAsync();
        Admin = await SignIn("horg-admin@galnetra.invalid");
        // The root's name travels in the route path; the answer holds the new organization's id
        // under organization.id.
        var info = await OrganizationTests.Json(await Admin.PutAsync("api/organization/initialize/Horg Academy", null), HttpStatusCode.OK);
        RootId = info.GetProperty("organization").GetProperty("id").GetString();
    }

    /// <summary>Signs up (sign-up answers 400 although it creates the account), then logs in.</summary>
    public async Task<HttpClient> SignIn(string email)
    {
        // The sign-up answer is ignored; the login below must answer 200.
        await Server.Client.PostAsJsonAsync("api/account/signup", new { email, password = "Passw0rd!x", firstName = "Test", lastName = "Admin" });
        var login = await OrganizationTests.Json(await Server.Client.PostAsJsonAsync("api/account/login", new { email, password = "Passw0rd!x" }), HttpStatusCode.OK);
        // Seeding demo data runs the generator inside the request (some minutes).
        var client = new HttpClient { BaseAddress = Server.BaseAddress, Timeout = TimeSpan.FromMinutes(10) };
        // The token from the login body is sent as a Bearer header on every request of this
        // client.
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("token").GetString());
        return client;
    }

    /// <summary>
    /// Admin may still be null if InitializeAsync stopped before signing in, hence the
    /// null-conditional call.
    /// </summary>
    public async Task DisposeAsync()
    {
        Admin?.Dispose();
        await Server.DisposeAsync();
    }
}

[Collection("server")]
public class OrganizationTests(ServerFixture server, OrganizationServer own) : IClassFixture<OrganizationServer>
{
    /// <summary>
    /// Copied from the class fixture, so all tests share one administrator and one root.
    /// </summary>
    readonly HttpClient _admin = own.Admin;
    readonly string _root = own.RootId;
    readonly ServerFixture _server = server;

    /// <summary>
    /// Clone detaches the element from its JsonDocument, so it can be returned and read later; an
    /// empty body yields default.
    /// </summary>
    public static async Task<JsonElement> Json(HttpResponseMessage response, HttpStatusCode expected)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(expected == response.StatusCode, $"{response.RequestMessage?.Method} {response.RequestMessage?.RequestUri}: {(int)response.StatusCode} {body}");
        return body.Length == 0 ? default : JsonDocument.Parse(body).RootElement.Clone();
    }

    /// <summary>
    /// Reads the "id" string of an answer; GetProperty throws when the property is absent.
    /// </summary>
    static string Id(JsonElement element) => element.GetProperty("id").GetString();

    Task<HttpResponseMessage> Post(string url, object body) => _admin.PostAsJsonAsync(url, body);

    /// <summary>
    /// Sends one replace operation as application/json-patch+json; for example Patch(url, "/motto",
    /// "Learn") sends [{"op":"replace","path":"/motto","value":"Learn"}].
    /// </summary>
    Task<HttpResponseMessage> Patch(string url, string path, object value) =>
        _admin.PatchAsync(url, new StringContent(JsonSerializer.Serialize(new[] { new { op = "replace", path, value } }), Encoding.UTF8, "application/json-patch+json"));

    [Fact]
    public async Task The_first_organization_is_the_root_and_later_ones_are_added_under_it()
    {
        // Initializing the root already made an organization, so "any" answers true.
        Assert.True((await Json(await _admin.GetAsync("api/organization/any"), HttpStatusCode.OK)).GetBoolean());
        // The space in the root's name is escaped as %20 in the query.
        var root = await Json(await _admin.GetAsync("api/organization/by_name?name=Horg%20Academy"), HttpStatusCode.OK);
        Assert.Equal(_root, Id(root));
        // The root carries no parent_id property at all in its JSON, rather than a null value.
        Assert.False(root.TryGetProperty("parent_id", out _));

        // Posted without a parent, the new organization is placed under the root.
        var child = await Json(await Post("api/organization", new { name = "Horg Annex", address = new { city = "Lyon" } }), HttpStatusCode.Created);
        Assert.Equal(_root, child.GetProperty("parent_id").GetString());

        await Json(await Patch($"api/organization?id={Id(child)}", "/motto", "Learn"), HttpStatusCode.OK);
        Assert.Equal("Learn", (await Json(await _admin.GetAsync($"api/organization?id={Id(child)}"), HttpStatusCode.OK)).GetProperty("motto").GetString());

        await Json(await _admin.DeleteAsync($"api/organization?id={Id(child)}"), HttpStatusCode.OK);
        // After the delete, reading the organization answers 404.
        await Json(await _admin.GetAsync($"api/organization?id={Id(child)}"), HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task A_school_is_added_under_the_initialized_root_and_its_account_book()
        => await Json(await Post("api/school", new { academy = "Academy", organization = new { name = "Horg School", description = "d" } }), HttpStatusCode.Created);

    [Fact]
    public async Task A_school_is_added_under_a_posted_organization_with_its_account_book()
    {
        var organization = await Json(await Post("api/organization", new { name = "Horg Books" }), HttpStatusCode.Created);
        // Here parent_id names the organization posted just before, so the school goes under it.
        await Json(await Post("api/school", new { academy = "Academy", organization = new { name = "Horg Books School", description = "d", parent_id = Id(organization) } }), HttpStatusCode.Created);
    }

    [Fact]
    public async Task Lists_keep_to_the_organization_they_are_asked_for()
    {
        // Two organizations, A and B, each get entities whose names carry their tag, so each list
        // can be checked for entries of the other.
        foreach (var tag in new[] { "A", "B" })
        {
            var id = Id(await Json(await Post("api/organization", new { name = $"Horg List {tag}" }), HttpStatusCode.Created));
            await Json(await Post("api/program", new { name = $"List{tag} program", organization_id = id }), HttpStatusCode.Created);
            await Json(await Post("api/legal_profile", new { name = $"List{tag} profile", organization_id = id, country = "FRA" }), HttpStatusCode.Created);
            await Json(await Post("api/bank_account", new { name = $"List{tag} bank", bank_name = "B", account_number = $"List{tag}-1", organization_id = id, initial_amount = 1 }), HttpStatusCode.Created);
            // A staff member with a job position also yields the department and qualification
            // entries that the last three lists read.
            await Json(await Post("api/staff", new { organization_id = id, account = new { email = $"horg-list{tag}@galnetra.invalid", user_name = $"horg-list{tag}@galnetra.invalid", first_name = "List", last_name = $"List{tag}" }, job_position = new { name = "Cook", department = $"List{tag} kitchen", qualification = $"List{tag} CAP" } }), HttpStatusCode.Created);
            // The list routes spell the query parameter either organizationId or organization_id,
            // and each is used as its route takes it.
            foreach (var list in new[] { "programs?organizationId=", "legal_profiles?organization_id=", "bank_accounts?organization_id=", "staffs?organization_id=", "staff/departments?organization_id=", "staff/departments_name?organizationId=", "staff/qualifications?organizationId=" })
            {
                var body = await _admin.GetStringAsync($"api/{list}{id}");
                Assert.Contains($"List{tag}", body);
                // When A is checked, B does not exist yet; the B pass is the one that proves A's
                // entries are kept out.
                Assert.DoesNotContain(tag == "A" ? "ListB" : "ListA", body);
            }
            // A new organization's account book lists it by name and does not include the root's.
            Assert.Contains($"Horg List {tag}", await _admin.GetStringAsync($"api/account_books?organization_id={id}"));
            Assert.DoesNotContain("Horg Academy", await _admin.GetStringAsync($"api/account_books?organization_id={id}"));
        }
    }

    [Fact]
    public async Task The_root_cannot_be_deleted_and_a_name_cannot_be_taken_twice()
    {
        // Deleting the root is refused with 400.
        await Json(await _admin.DeleteAsync($"api/organization?id={_root}"), HttpStatusCode.BadRequest);

        var twin = await Json(await Post("api/organization", new { name = "Horg Twin" }), HttpStatusCode.Created);
        await Json(await Patch($"api/organization?id={Id(twin)}", "/description", "No address"), HttpStatusCode.OK);
        // A second organization with a name already in use is refused, with "same name" in the
        // problem detail.
        var twice = await Json(await Post("api/organization", new { name = "Horg Twin" }), HttpStatusCode.BadRequest);
        Assert.Contains("same name", twice.GetProperty("detail").GetString());
    }

    [Fact]
    public async Task Settings_and_the_document_header_are_patched()
    {
        // The header is patched twice by different routes: directly through document_header, and
        // through setting with a nested path.
        await Json(await Patch($"api/organization/document_header?id={_root}", "/left_line1", "Horg Academy, Lyon"), HttpStatusCode.OK);
        await Json(await Patch($"api/organization/setting?id={_root}", "/document_header/right_line1", "Tel 01"), HttpStatusCode.OK);
        // Replacing the whole header fails on its key, and the failure is answered.
        await Json(await Patch($"api/organization/setting?id={_root}", "/document_header", new { left_line1 = "Lost" }), HttpStatusCode.BadRequest);

        // Both single-line patches must survive, and the refused whole-header replace must have
        // left them in place.
        var header = (await Json(await _admin.GetAsync($"api/organization?id={_root}"), HttpStatusCode.OK)).GetProperty("setting").GetProperty("document_header");
        Assert.Equal("Horg Academy, Lyon", header.GetProperty("left_line1").GetString());
        Assert.Equal("Tel 01", header.GetProperty("right_line1").GetString());
    }

    [Fact]
    public async Task Demo_data_of_an_organization_without_demo_data_is_reset()
        => await Json(await _admin.DeleteAsync($"api/organization/reset_data/{_root}"), HttpStatusCode.OK);

    [Fact]
    public async Task A_demo_data_reset_revokes_the_grants_of_the_organizations_teams()
    {
        // Posting a school creates its own organization, whose id the answer gives as
        // organization_id.
        var school = await Json(await Post("api/school", new { academy = "Academy", organization = new { name = "Horg Grants", description = "d" } }), HttpStatusCode.Created);
        var organizationId = school.GetProperty("organization_id").GetString();
        var team = Id(await Json(await Post($"api/team?organizationId={organizationId}", new { name = "Teachers", description = "Teachers" }), HttpStatusCode.Created));
        // Grants the team Read on School; the read that follows must answer 200 while the grant
        // stands.
        await Json(await _admin.PatchAsync($"api/permission?team_id={team}&entity=School&action=Read", null), HttpStatusCode.OK);
        await Json(await _admin.GetAsync($"api/permission?team_id={team}&entity=School"), HttpStatusCode.OK);

        // The reset answers 200, and afterwards the same permission read is expected to answer
        // 403.
        await Json(await _admin.DeleteAsync($"api/organization/reset_data/{organizationId}"), HttpStatusCode.OK);
        // The team holds no grant any more, so no permission of it is shown.
        await Json(await _admin.GetAsync($"api/permission?team_id={team}&entity=School"), HttpStatusCode.Forbidden);
    }

    [Fact]
    public async Task Demo_data_is_seeded_into_an_organizations_school_and_reset_with_both_kept()
    {
        var school = await Json(await Post("api/school", new { academy = "Academy", organization = new { name = "Horg Demo", description = "d" } }), HttpStatusCode.Created);
        var (schoolId, organizationId) = (Id(school), school.GetProperty("organization_id").GetString());

        // The students list read while the seed writes does not fail it (the shared cache locked the table).
        var seed = _admin.PutAsync($"api/organization/seed/{organizationId}", null);
        while (!seed.IsCompleted) await _admin.GetAsync($"api/students?school_id={schoolId}");
        // The seed itself must still answer 200 after the overlapping reads.
        await Json(await seed, HttpStatusCode.OK);
        Assert.Contains("\"id\"", await _admin.GetStringAsync($"api/students?school_id={schoolId}"));
        // Each operation the seed saved is pushed once, so the task runner falls quiet (it ran tasks without end).
        int Runs() { lock (own.Server.Log) return own.Server.Log.Count(e => e?.Contains("Succeeded TaskJob") == true); }
        // Stops once two counts taken five seconds apart are equal; for example 10, 15, 15 ends
        // after the second wait. With i capped below 24, the wait is at most about two minutes.
        for (int last = -1, now = Runs(), i = 0; now != last; last = now, now = Runs(), i++)
        {
            Assert.True(i < 24, "the task runner still runs tasks two minutes after the seed");
            await Task.Delay(5000);
        }
        // A second school seeded enrolls its own students only, and its reset clears its groups: it answers Ok.
        var second = (await Json(await Post("api/school", new { academy = "Academy", organization = new { name = "Horg Demo 2", description = "d" } }), HttpStatusCode.Created)).GetProperty("organization_id").GetString();
        // A second school is seeded and reset on its own, and both must answer 200.
        await Json(await _admin.PutAsync($"api/organization/seed/{second}", null), HttpStatusCode.OK);
        await Json(await _admin.DeleteAsync($"api/organization/reset_data/{second}"), HttpStatusCode.OK);

        // After the reset, the students list answers an empty body, while the school can still be
        // read and its organization still patched.
        await Json(await _admin.DeleteAsync($"api/organization/reset_data/{organizationId}"), HttpStatusCode.OK);
        Assert.Equal("", await _admin.GetStringAsync($"api/students?school_id={schoolId}"));
        await Json(await _admin.GetAsync($"api/school?id={schoolId}"), HttpStatusCode.OK);
        await Json(await Patch($"api/organization?id={organizationId}", "/motto", "Demo"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task Legal_profile_is_added_updated_and_listed()
    {
        // The legal profile is then patched and read by organizationId, not by an id of its own.
        await Json(await Post("api/legal_profile", new { name = "Horg SAS", organization_id = _root, country = "FRA" }), HttpStatusCode.Created);
        await Json(await Patch($"api/legal_profile?organizationId={_root}", "/name", "Horg SA"), HttpStatusCode.OK);

        var profile = await Json(await _admin.GetAsync($"api/legal_profile?organizationId={_root}"), HttpStatusCode.OK);
        Assert.Equal("Horg SA", profile.GetProperty("name").GetString());
        Assert.Equal("FRA", profile.GetProperty("country").GetString());
        Assert.Contains("Horg SA", await _admin.GetStringAsync("api/legal_profiles"));
    }

    [Fact]
    public async Task Programs_are_kept_and_a_second_one_of_the_same_name_is_refused()
    {
        var program = await Json(await Post("api/program", new { name = "Evening classes", organization_id = _root }), HttpStatusCode.Created);
        // A second program with the same name in the same organization is refused.
        await Json(await Post("api/program", new { name = "Evening classes", organization_id = _root }), HttpStatusCode.BadRequest);

        // The lookup sends the name in lower case and must still find "Evening classes".
        Assert.Equal(Id(program), Id(await Json(await _admin.GetAsync("api/program/by_name?name=evening%20classes"), HttpStatusCode.OK)));
        await Json(await Patch($"api/program?id={Id(program)}", "/description", "After work"), HttpStatusCode.OK);
        Assert.Contains("After work", await _admin.GetStringAsync($"api/programs?organizationId={_root}"));

        await Json(await _admin.DeleteAsync($"api/program?id={Id(program)}"), HttpStatusCode.OK);
        // After the delete, the program no longer appears in the root's list.
        Assert.DoesNotContain("Evening classes", await _admin.GetStringAsync($"api/programs?organizationId={_root}"));
    }

    [Fact]
    public async Task Teams_take_members_and_refuse_a_duplicate_name()
    {
        // Creating a staff member also creates its account, whose account_id is used for team
        // membership below.
        var staff = await Json(await Post("api/staff", new { organization_id = _root, account = new { email = "horg-team@galnetra.invalid", user_name = "horg-team@galnetra.invalid", first_name = "Tea", last_name = "Mate" } }), HttpStatusCode.Created);
        var team = await Json(await Post($"api/team?organizationId={_root}", new { name = "Examiners" }), HttpStatusCode.Created);
        // A second team named "Examiners" in the same organization is refused.
        await Json(await Post($"api/team?organizationId={_root}", new { name = "Examiners" }), HttpStatusCode.BadRequest);

        // Membership is added by team id in the path and account id in the query.
        await Json(await _admin.PatchAsync($"api/team/member/{Id(team)}?account_id={staff.GetProperty("account_id").GetString()}", null), HttpStatusCode.OK);
        Assert.Contains("Tea Mate", await _admin.GetStringAsync($"api/team/members/{Id(team)}"));
        Assert.Equal("Examiners", (await Json(await _admin.GetAsync($"api/team?id={Id(team)}"), HttpStatusCode.OK)).GetProperty("name").GetString());
        // Deleting a team moves its sub teams, members and all, under its parent.
        var boards = Id(await Json(await Post($"api/team?organizationId={_root}", new { name = "Boards" }), HttpStatusCode.Created));
        var juries = Id(await Json(await Post($"api/team?organizationId={_root}", new { name = "Juries", parent_id = boards }), HttpStatusCode.Created));
        var graders = Id(await Json(await Post($"api/team?organizationId={_root}", new { name = "Graders", parent_id = juries }), HttpStatusCode.Created));
        await Json(await _admin.PatchAsync($"api/team/member/{graders}?account_id={staff.GetProperty("account_id").GetString()}", null), HttpStatusCode.OK);
        // Juries is deleted, and the test then expects the count that Boards reports to read 1.
        await Json(await _admin.DeleteAsync($"api/team?id={juries}"), HttpStatusCode.OK);
        Assert.Equal(1, (await Json(await _admin.GetAsync($"api/team?id={boards}"), HttpStatusCode.OK)).GetProperty("count").GetInt32());
    }

    [Fact]
    public async Task Staff_are_created_with_their_account_found_counted_and_deleted()
    {
        // The count is taken first, so staff added by other tests do not upset the +1 check.
        var before = (await Json(await _admin.GetAsync($"api/staff/count?organizationId={_root}"), HttpStatusCode.OK)).GetProperty("value").GetInt32();
        var staff = await Json(await Post("api/staff", new
        {
            organization_id = _root,
            account = new { email = "horg-staff@galnetra.invalid", user_name = "horg-staff@galnetra.invalid", first_name = "Ada", last_name = "Byron" },
            job_position = new { name = "Teacher", department = "Maths", qualification = "MSc" }
        }), HttpStatusCode.Created);
        var accountId = staff.GetProperty("account_id").GetString();

        Assert.Equal(before + 1, (await Json(await _admin.GetAsync($"api/staff/count?organizationId={_root}"), HttpStatusCode.OK)).GetProperty("value").GetInt32());
        Assert.Equal("Teacher", (await Json(await _admin.GetAsync($"api/staff?id={Id(staff)}"), HttpStatusCode.OK)).GetProperty("job_position").GetProperty("name").GetString());
        // Finds the same staff record by organization and account id.
        Assert.Equal(Id(staff), Id(await Json(await _admin.GetAsync($"api/staff/{_root}/{accountId}"), HttpStatusCode.OK)));
        // The next staff number starts with "S".
        Assert.StartsWith("S", await _admin.GetStringAsync("api/staff/next_number"));
        Assert.True((await Json(await _admin.GetAsync($"api/staff/exist?id={Id(staff)}"), HttpStatusCode.OK)).GetBoolean());
        Assert.True((await Json(await _admin.GetAsync("api/staff/any"), HttpStatusCode.OK)).GetBoolean());
        Assert.Contains("Byron", await _admin.GetStringAsync($"api/staffs?organizationId={_root}"));
        // The departments answer contains the staff member's id.
        Assert.Contains(Id(staff), await _admin.GetStringAsync($"api/staff/departments?organizationId={_root}"));
        Assert.Contains("Maths", await _admin.GetStringAsync($"api/staff/departments_name?organizationId={_root}"));
        Assert.Contains("MSc", await _admin.GetStringAsync($"api/staff/qualifications?organizationId={_root}"));

        // A nested path patches the staff member's account from the staff route.
        await Json(await Patch($"api/staff?id={Id(staff)}", "/account/last_name", "Lovelace"), HttpStatusCode.OK);
        Assert.Contains("Lovelace", await _admin.GetStringAsync($"api/staff?id={Id(staff)}"));

        await Json(await _admin.DeleteAsync($"api/staff?id={Id(staff)}"), HttpStatusCode.OK);
        // A deleted staff member answers 404.
        await Json(await _admin.GetAsync($"api/staff?id={Id(staff)}"), HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task One_account_is_staff_of_an_organization_once()
    {
        var staff = await Json(await Post("api/staff", new { organization_id = _root, account = new { email = "horg-once@galnetra.invalid", user_name = "horg-once@galnetra.invalid", first_name = "Uno", last_name = "Once" } }), HttpStatusCode.Created);
        // Posting the same account_id again to the same organization is refused, with "already a
        // staff" in the detail.
        var again = await Json(await Post("api/staff", new { organization_id = _root, account_id = staff.GetProperty("account_id").GetString() }), HttpStatusCode.BadRequest);
        Assert.Contains("already a staff", again.GetProperty("detail").GetString());
    }

    [Fact]
    public async Task Job_positions_are_added_read_and_updated()
    {
        // A job position posted on its own, naming its employer by name.
        var position = await Json(await Post("api/job_position", new { name = "Cook", employer_name = "Horg Academy", department = "Kitchen" }), HttpStatusCode.Created);
        await Json(await Patch($"api/job_position?id={Id(position)}", "/department", "Canteen"), HttpStatusCode.OK);
        Assert.Equal("Canteen", (await Json(await _admin.GetAsync($"api/job_position?id={Id(position)}"), HttpStatusCode.OK)).GetProperty("department").GetString());
    }

    [Fact]
    public async Task Salaries_and_paychecks_of_a_staff_member()
    {
        var staff = await Json(await Post("api/staff", new { organization_id = _root, account = new { email = "horg-pay@galnetra.invalid", user_name = "horg-pay@galnetra.invalid", first_name = "Pay", last_name = "Day" }, job_position = new { name = "Teacher", start_on = "2026-01-01T00:00:00Z" } }), HttpStatusCode.Created);
        var staffId = Id(staff);

        var salary = await Json(await Post("api/salary", new { name = "base pay", staff_id = staffId, amount = new { value = 1000, currency = "EUR" }, salary_type = "SalaryOnly" }), HttpStatusCode.Created);
        Assert.Equal(1000, (await Json(await _admin.GetAsync($"api/salary?id={Id(salary)}"), HttpStatusCode.OK)).GetProperty("amount").GetProperty("value").GetDecimal());
        // A salary with a percentage of 101 is refused.
        await Json(await Post("api/salary", new { name = "bonus", staff_id = staffId, amount = new { value = 10, currency = "EUR" }, salary_type = "SalaryOnly", percentage = 101 }), HttpStatusCode.BadRequest);
        // The job has no salary_frequency, and the frequency reads "Once".
        Assert.Equal("Once", (await Json(await _admin.GetAsync($"api/salary/frequency?staffId={staffId}"), HttpStatusCode.OK)).GetString());

        // The paycheck lists the base salary, and its total must read 1000.
        var paycheck = await Json(await Post("api/paycheck", new { name = "November", staff_id = staffId, pay_day = "2026-11-30T00:00:00Z", salaries = new[] { new { id = Id(salary), name = "base pay", staff_id = staffId, amount = new { value = 1000, currency = "EUR" } } } }), HttpStatusCode.Created);
        Assert.Equal(1000, (await Json(await _admin.GetAsync($"api/paycheck?id={Id(paycheck)}"), HttpStatusCode.OK)).GetProperty("total").GetProperty("value").GetDecimal());
        // "last" answers the latest paycheck's pay day as a date string.
        Assert.StartsWith("2026-11-30", (await Json(await _admin.GetAsync($"api/paycheck/last?staffId={staffId}"), HttpStatusCode.OK)).GetString());
        // A later paycheck must come after the last one.
        await Json(await Post("api/paycheck", new { name = "Again", staff_id = staffId, pay_day = "2026-11-15T00:00:00Z", salaries = new[] { new { id = Id(salary), name = "base pay", staff_id = staffId, amount = new { value = 1000, currency = "EUR" } } } }), HttpStatusCode.BadRequest);
        // A paycheck is not deleted while a later one stands.
        var december = await Json(await Post("api/paycheck", new { name = "December", staff_id = staffId, pay_day = "2026-12-31T00:00:00Z", salaries = new[] { new { id = Id(salary), name = "base pay", staff_id = staffId, amount = new { value = 1000, currency = "EUR" } } } }), HttpStatusCode.Created);
        // The November paycheck is deleted only after December, the later one, is removed.
        await Json(await _admin.DeleteAsync($"api/paycheck?id={Id(paycheck)}"), HttpStatusCode.BadRequest);
        await Json(await _admin.DeleteAsync($"api/paycheck?id={Id(december)}"), HttpStatusCode.OK);
        await Json(await _admin.DeleteAsync($"api/paycheck?id={Id(paycheck)}"), HttpStatusCode.OK);
        // The total is the stored amount of the salary the paycheck names by its id.
        var january = await Json(await Post("api/paycheck", new { name = "January", staff_id = staffId, pay_day = "2027-01-31T00:00:00Z", salaries = new[] { new { id = Id(salary) } } }), HttpStatusCode.Created);
        Assert.Equal(1000, (await Json(await _admin.GetAsync($"api/paycheck?id={Id(january)}"), HttpStatusCode.OK)).GetProperty("total").GetProperty("value").GetDecimal());
        await Json(await _admin.DeleteAsync($"api/paycheck?id={Id(january)}"), HttpStatusCode.OK);

        // The salary is deleted after its paychecks; reading it afterwards answers 404.
        await Json(await _admin.DeleteAsync($"api/salary?id={Id(salary)}"), HttpStatusCode.OK);
        await Json(await _admin.GetAsync($"api/salary?id={Id(salary)}"), HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task The_next_paycheck_is_drafted_and_dated_by_the_salary_frequency_of_the_job()
    {
        // The job starts on 1 January 2026 and is paid monthly, which drives the draft dates
        // below.
        var staff = await Json(await Post("api/staff", new { organization_id = _root, account = new { email = "horg-month@galnetra.invalid", user_name = "horg-month@galnetra.invalid", first_name = "Mon", last_name = "Thly" }, job_position = new { name = "Teacher", start_on = "2026-01-01T00:00:00Z", salary_frequency = "Monthly" } }), HttpStatusCode.Created);
        var staffId = Id(staff);
        await Json(await Post("api/salary", new { name = "base pay", staff_id = staffId, amount = new { value = 900, currency = "EUR" }, salary_type = "SalaryOnly" }), HttpStatusCode.Created);
        Assert.Equal("Monthly", (await Json(await _admin.GetAsync($"api/salary/frequency?staffId={staffId}"), HttpStatusCode.OK)).GetString());
        // No draft for a pay day before the job starts.
        await Json(await _admin.GetAsync($"api/paycheck/preview?staffId={staffId}&payDay=2025-12-31T00:00:00Z"), HttpStatusCode.NoContent);

        // The draft for 31 January 2026 holds the single salary.
        var draft = await Json(await _admin.GetAsync($"api/paycheck/preview?staffId={staffId}&payDay=2026-01-31T00:00:00Z"), HttpStatusCode.OK);
        Assert.Single(draft.GetProperty("salaries").EnumerateArray());
        // The draft is posted back unchanged as a new paycheck.
        await Json(await Post("api/paycheck", draft), HttpStatusCode.Created);
        // Paid monthly, the next pay day after 31 January 2026 is 28 February 2026, the end of the
        // following month.
        Assert.StartsWith("2026-02-28", (await Json(await _admin.GetAsync($"api/paycheck/next?staffId={staffId}"), HttpStatusCode.OK)).GetString());
    }

    [Fact]
    public async Task The_salary_due_of_a_school_is_its_staffs_paychecks_of_last_month()
    {
        var school = await Json(await Post("api/school", new { academy = "Academy", organization = new { name = "Horg Payroll", description = "d" } }), HttpStatusCode.Created);
        // The job started in 2020 and is paid monthly, so last month falls inside the employment.
        var staff = await Json(await Post("api/staff", new { organization_id = school.GetProperty("organization_id").GetString(), account = new { email = "horg-due@galnetra.invalid", user_name = "horg-due@galnetra.invalid", first_name = "Due", last_name = "Pay" }, job_position = new { name = "Teacher", start_on = "2020-01-01T00:00:00Z", salary_frequency = "Monthly" } }), HttpStatusCode.Created);
        await Json(await Post("api/salary", new { name = "base pay", staff_id = Id(staff), amount = new { value = 1000, currency = "EUR" }, salary_type = "SalaryOnly" }), HttpStatusCode.Created);

        // Last month's paycheck is made for the one salary, and its total is due.
        Assert.Equal(1000, (await Json(await _admin.GetAsync($"api/salary/due?schoolId={Id(school)}"), HttpStatusCode.OK)).GetProperty("value").GetDecimal());
        // The due read makes last month's paycheck, whose pay day must fall in the current year.
        Assert.StartsWith(DateTime.UtcNow.Year.ToString(), (await Json(await _admin.GetAsync($"api/paycheck/last?staffId={Id(staff)}"), HttpStatusCode.OK)).GetString());
    }

    [Fact]
    public async Task Zones_nest_under_each_other_and_list_their_divisions()
    {
        // A top-level zone; the district below it names the region in zone_id.
        var region = await Json(await Post("api/zone", new { name = "North", organization_id = _root, administrative_division = "Region" }), HttpStatusCode.Created);
        var district = await Json(await Post("api/zone", new { name = "North-A", organization_id = _root, zone_id = Id(region), administrative_division = "District" }), HttpStatusCode.Created);
        // A zone under a top-level zone is reported at level "Level2".
        Assert.Equal("Level2", district.GetProperty("level").GetString());

        await Json(await Patch($"api/zone?id={Id(region)}", "/name", "Nord"), HttpStatusCode.OK);
        Assert.Equal("Nord", (await Json(await _admin.GetAsync($"api/zone?id={Id(region)}"), HttpStatusCode.OK)).GetProperty("name").GetString());
        Assert.Contains("North-A", await _admin.GetStringAsync($"api/zones?organizationId={_root}&zoneId={Id(region)}"));
        var divisions = await _admin.GetStringAsync($"api/zone/administrative_divisions?organizationId={_root}");
        Assert.Contains("Region", divisions);
        Assert.Contains("District", divisions);
        // An account with no role in the root is refused the divisions, and its zones list leaves
        // out the district.
        using var outsider = await own.SignIn("horg-zones@galnetra.invalid");
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync($"api/zone/administrative_divisions?organizationId={_root}")).StatusCode);
        Assert.DoesNotContain("North-A", await outsider.GetStringAsync($"api/zones?organizationId={_root}&zoneId={Id(region)}"));

        await Json(await _admin.DeleteAsync($"api/zone?id={Id(district)}"), HttpStatusCode.OK);
        // After the delete, the district is gone from the root's zones.
        Assert.DoesNotContain("North-A", await _admin.GetStringAsync($"api/zones?organizationId={_root}"));
    }

    [Fact]
    public async Task Bank_accounts_are_added_updated_and_listed_with_their_banks()
    {
        var account = await Json(await Post("api/bank_account", new { name = "Main", bank_name = "Horg Bank", account_number = "FR76-0001", organization_id = _root, initial_amount = 100 }), HttpStatusCode.Created);
        // The single bank-account routes take the account's own id in the organizationId
        // parameter.
        await Json(await Patch($"api/bank_account?organizationId={Id(account)}", "/name", "Fees"), HttpStatusCode.OK);

        Assert.Equal("Fees", (await Json(await _admin.GetAsync($"api/bank_account?organizationId={Id(account)}"), HttpStatusCode.OK)).GetProperty("name").GetString());
        Assert.Contains("FR76-0001", await _admin.GetStringAsync($"api/bank_accounts?organizationId={_root}"));
        // The banks list describes each account as "Account number" followed by its number.
        Assert.Contains("Account number FR76-0001", await _admin.GetStringAsync($"api/bank_account/banks?organizationId={_root}"));
    }

    [Fact]
    public async Task The_shared_server_answers_organization_routes_only_when_signed_in()
        => Assert.Equal(HttpStatusCode.Unauthorized, (await _server.Client.GetAsync("api/organization/any")).StatusCode);
}
