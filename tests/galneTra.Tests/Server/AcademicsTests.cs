using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Schools, students, sections, campaigns, terms, statistics and feedback through the real routes.
/// Organizations added after the first one go under it, and adding under an organization needs write access to it:
/// so one principal (the first to add an organization on this server) adds every school of these tests.
/// </summary>
[Collection("server")]
public class AcademicsTests(OwnServer own) : IClassFixture<OwnServer>
{
    readonly ServerFixture server = own.Server;

    const string Password = "Passw0rd!xyz";
    static readonly SemaphoreSlim Gate = new(1, 1);
    static HttpClient? _principal;

    /// <summary>Signs up (its answer is not checked), logs in and gives a client sending the token.</summary>
    async Task<HttpClient> SignedIn()
    {
        var email = $"{Guid.NewGuid():N}@school.invalid";
        await server.Client.PostAsJsonAsync("api/account/signup", new { email, password = Password, firstName = "Test", lastName = "School" });
        var login = await Json(await server.Client.PostAsJsonAsync("api/account/login", new { email, password = Password }));
        var client = new HttpClient { BaseAddress = server.BaseAddress, Timeout = server.Client.Timeout };
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("token").GetString());
        return client;
    }

    async Task<HttpClient> Principal()
    {
        await Gate.WaitAsync();
        try { return _principal ??= await SignedIn(); }
        finally { Gate.Release(); }
    }

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..20];

    static string Id(JsonElement entry, string name = "id") => entry.GetProperty(name).GetString()!;

    async Task<(HttpClient Client, string Id, string OrganizationId, string Name)> NewSchool()
    {
        var client = await Principal();
        var name = Unique("School");
        var school = await Json(await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name, description = "d" } }));
        return (client, Id(school), Id(school, "organization_id"), name);
    }

    static HttpContent Patch(string path, object value) =>
        new StringContent(JsonSerializer.Serialize(new[] { new { op = "replace", path, value } }), Encoding.UTF8, "application/json-patch+json");

    static async Task<List<JsonElement>> Lines(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonDocument.Parse(e).RootElement).ToList();
    }

    /// <summary>The desktop opens a space by the UxSpace its workspace's module names (the record's kind and id stay
    /// beside it) and shows what the workspace's rights allow.</summary>
    [Fact]
    public async Task The_workspace_of_a_school_names_the_admin_and_staff_spaces_and_carries_the_account_rights()
    {
        var (client, id, organizationId, _) = await NewSchool();
        var staff = (await Lines(await client.GetAsync($"api/staffs?organization_id={organizationId}"))).First(e => Id(e, "organization_id") == organizationId);
        var workspace = (await Json(await client.GetAsync($"api/account?id={Id(staff, "account_id")}&organization_id={organizationId}"))).GetProperty("organization");
        var modules = workspace.GetProperty("modules").EnumerateArray().Select(e => (Id(e, "entity"), Id(e, "entity_name"), Id(e, "entity_id"))).ToList();
        Assert.Contains(("AdminUx", "School", id), modules);
        Assert.Contains(("StaffUx", "Staff", Id(staff)), modules);
        Assert.Contains(workspace.GetProperty("permissions").EnumerateArray(), e => Id(e, "entity").Equals("School", StringComparison.OrdinalIgnoreCase) && Id(e, "action") == "Everything");
    }

    [Fact]
    public async Task A_school_is_created_read_found_listed_updated_and_deleted()
    {
        var (client, id, organizationId, name) = await NewSchool();

        var school = await Json(await client.GetAsync($"api/school?id={id}"));
        Assert.Equal(name, school.GetProperty("organization").GetProperty("name").GetString());
        Assert.Equal(id, Id(await Json(await client.GetAsync($"api/school/by_name?name={Uri.EscapeDataString(name)}"))));
        Assert.Equal(id, Id(await Json(await client.GetAsync($"api/school/by_organization?organizationId={organizationId}"))));
        Assert.True((await Json(await client.GetAsync("api/school/any"))).GetBoolean());
        Assert.Contains(await Lines(await client.GetAsync("api/schools")), e => Id(e) == id);

        await Json(await client.PatchAsync($"api/school?id={id}", Patch("/academy", "Academy 2")));
        school = await Json(await client.GetAsync($"api/school?id={id}"));
        Assert.Equal("Academy 2", school.GetProperty("academy").GetString());
        // The update keeps the school's own organization (the form's empty one is not stored).
        Assert.Equal(organizationId, Id(school, "organization_id"));

        await Json(await client.DeleteAsync($"api/school?id={id}"));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/school/by_name?name={Uri.EscapeDataString(name)}")).StatusCode);
    }

    [Fact]
    public async Task A_school_of_another_account_cannot_be_added_under_the_first_organization()
    {
        await NewSchool();
        var other = await SignedIn();

        var response = await other.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = Unique("Other"), description = "d" } });

        Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
    }

    /// <summary>On a server of its own: the demo's 70 students stay under the free plan's 80 whatever students the
    /// other tests of this class added before it.</summary>
    [Fact]
    public async Task Initializing_a_school_queues_its_demo_data()
    {
        var own = new ServerFixture();
        await own.InitializeAsync();
        try
        {
            var client = await own.SignedInClient($"{Guid.NewGuid():N}@demo.invalid");
            var name = Unique("Demo");
            await Json(await client.PutAsync($"api/school/initialize/{Uri.EscapeDataString(name)}", null));
            var schoolId = Id(await Json(await client.GetAsync($"api/school/by_name?name={Uri.EscapeDataString(name)}")));

            // The generator runs queued (some minutes): its enrollments come after its students, staff, tracks and groups.
            var enrollments = new List<JsonElement>();
            for (var i = 0; i < 120 && enrollments.Count == 0; i++)
            {
                await Task.Delay(5000);
                enrollments = await Lines(await client.GetAsync($"api/enrollments?school_id={schoolId}"));
            }
            Assert.NotEmpty(enrollments);
            Assert.False(string.IsNullOrEmpty(enrollments[0].GetProperty("group_name").GetString()));
        }
        finally { await own.DisposeAsync(); }
    }

    [Fact]
    public async Task A_student_is_created_read_numbered_listed_and_deleted()
    {
        var (client, schoolId, _, _) = await NewSchool();
        // The next number is the type's first letter and the next id on four digits, as plain text.
        Assert.Matches("^S[0-9]{4,}$", await client.GetStringAsync("api/student/next_number"));

        var student = await Json(await client.PostAsJsonAsync("api/student", new
        {
            school_id = schoolId, status = "Candidate",
            account = new { first_name = "Ada", last_name = "Student", email = $"{Guid.NewGuid():N}@student.invalid" },
        }));
        var id = Id(student);

        Assert.Equal("Ada", (await Json(await client.GetAsync($"api/student?id={id}"))).GetProperty("account").GetProperty("first_name").GetString());
        Assert.Equal(id, Id(await Json(await client.GetAsync($"api/student?id={id}"))));
        Assert.False((await Json(await client.GetAsync($"api/student/number_exist?number={Guid.NewGuid():N}"))).GetBoolean());
        Assert.Empty(await Lines(await client.GetAsync($"api/student/campaigns?studentId={id}")));

        await Json(await client.DeleteAsync($"api/student?id={id}"));
    }

    [Fact]
    public async Task Sections_campaigns_and_terms_are_created_and_listed()
    {
        var (client, _, organizationId, _) = await NewSchool();
        var section = await Json(await client.PostAsJsonAsync("api/section", new { name = Unique("Section"), description = "d", organization_id = organizationId }));
        var campaign = await Json(await client.PostAsJsonAsync("api/campaign", new
        {
            name = "2026-2027", section_id = Id(section), organization_id = organizationId,
            start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z",
        }));
        await Json(await client.PostAsJsonAsync("api/term", new
        {
            name = "First term", weight = 1, campaign_id = Id(campaign), start_on = "2026-09-01T00:00:00Z", ends_on = "2026-12-20T00:00:00Z",
        }));

        var sections = await Lines(await client.GetAsync($"api/sections?organization_id={organizationId}"));
        var listed = Assert.Single(sections, e => Id(e) == Id(section));
        Assert.Equal("First term", listed.GetProperty("campaigns")[0].GetProperty("terms")[0].GetProperty("name").GetString());
        Assert.Equal("First term", Assert.Single(await Lines(await client.GetAsync($"api/campaign/terms?campaignId={Id(campaign)}&date=2026-10-01T00:00:00Z"))).GetProperty("name").GetString());
        Assert.Empty(await Lines(await client.GetAsync($"api/campaign/terms?campaignId={Id(campaign)}&date=2027-03-01T00:00:00Z")));
        // Listed without a search term, each list kept to the organization (and the terms to the campaign) asked for.
        Assert.Equal(Id(campaign), Id(Assert.Single(await Lines(await client.GetAsync($"api/campaigns?organization_id={organizationId}")))));
        Assert.Single(await Lines(await client.GetAsync($"api/terms?campaign_id={Id(campaign)}")));
        Assert.Empty(await Lines(await client.GetAsync("api/terms?campaign_id=999999")));
        Assert.Empty(await Lines(await client.GetAsync("api/sections?organization_id=999999")));
        // A campaign with terms, and a section with campaigns, are not deleted.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync($"api/campaign?id={Id(campaign)}")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync($"api/section?id={Id(section)}")).StatusCode);
    }

    [Fact]
    public async Task A_campaign_overlapping_one_of_the_same_name_and_section_is_refused()
    {
        var (client, _, organizationId, _) = await NewSchool();
        var section = await Json(await client.PostAsJsonAsync("api/section", new { name = Unique("Section"), description = "d", organization_id = organizationId }));
        object Campaign(string name, string start, string end) =>
            new { name, section_id = Id(section), organization_id = organizationId, start_on = start, ends_on = end };
        await Json(await client.PostAsJsonAsync("api/campaign", Campaign("Year", "2026-09-01T00:00:00Z", "2027-06-30T00:00:00Z")));

        var overlapping = await client.PostAsJsonAsync("api/campaign", Campaign("Year", "2027-01-01T00:00:00Z", "2027-08-30T00:00:00Z"));
        Assert.Equal(HttpStatusCode.BadRequest, overlapping.StatusCode);

        await Json(await client.PostAsJsonAsync("api/campaign", Campaign("Year", "2027-09-01T00:00:00Z", "2028-06-30T00:00:00Z")));
    }

    [Fact]
    public async Task Statistics_count_and_group_the_staff_of_an_organization()
    {
        var (client, _, organizationId, _) = await NewSchool();

        var count = await Json(await client.GetAsync($"api/statistic/count?organizationId={organizationId}&entity=Staff"));
        Assert.Equal(1, count[0].GetProperty("value").GetInt32());
        Assert.Contains("Values", (await Json(await client.GetAsync($"api/statistic/staffs_by_gender?organizationId={organizationId}"))).GetRawText());
        Assert.Equal(0, (await Json(await client.GetAsync($"api/statistic/count?organizationId={organizationId}&entity=Campaign")))[0].GetProperty("value").GetInt32());
        Assert.Equal(0, (await Json(await client.GetAsync($"api/statistic/header?entity=Enrollment&organization_id={organizationId}"))).GetProperty("Values")[0].GetProperty("value").GetInt32());
        // The principal's staff row has no approval: it counts as pending.
        Assert.Contains("Pending", (await Json(await client.GetAsync($"api/statistic/staffs_by_approval?organizationId={organizationId}"))).GetRawText());
    }

    [Fact]
    public async Task Feedback_is_taken_without_signing_in()
    {
        var response = await server.Client.PostAsJsonAsync("api/feed_back", new { general_satisfaction = "Good", rating_over5 = 4, email = "someone@school.invalid", can_contact = false });

        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
    }
}
