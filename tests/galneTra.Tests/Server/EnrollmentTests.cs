/*
 * Runs admissions, enrollments, their rules and school resets end to end over HTTP against a
 * running server. NewSetup uses the cached principal client to build a fresh school with its
 * organization, a track, a level-1 group, a section, a campaign and one candidate student, and
 * every test starts from its own setup. Principal signs up and logs in only on its first call and
 * keeps the bearer client in a static field shared by every test of the class. Json and Lines
 * assert a success status, so a refused call fails the test with method, address, status and body.
 * They parse the body as one JSON value or as one JSON value per line.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using galneTra.App.Sdk.Admissions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Settings;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Admissions and enrollments through the real routes: a school with a track, a group, a section, a
/// campaign and a student, then an admission and an enrollment of that student. One principal (the first to add an
/// organization on this server) adds every school of these tests.
/// </summary>
[Collection("server")]
public class EnrollmentTests(OwnServer own) : IClassFixture<OwnServer>
{
    /// <summary>
    /// The fixture's own Client carries no token; it is used here only for sign-up and login, and
    /// SignedInClient gives the outsiders.
    /// </summary>
    readonly ServerFixture server = own.Server;

    const string Password = "Passw0rd!xyz";
    /// <summary>
    /// Static, like _principal, so it is shared by every test instance of the class; one permit
    /// means only one caller at a time can see _principal as null and sign up.
    /// </summary>
    static readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// Null until the first Principal call finishes; afterwards every NewSetup reuses the same
    /// signed-in account.
    /// </summary>
    static HttpClient? _principal;

    /// <summary>
    /// Ids are kept as the strings the server returns; Client is always the principal's client.
    /// </summary>
    sealed record Setup(HttpClient Client, string SchoolId, string GroupId, string CampaignId, string StudentId, string OrganizationId);

    async Task<HttpClient> Principal()
    {
        // The wait comes before the null check, or two tests starting together could each sign up
        // a principal.
        await Gate.WaitAsync();
        try
        {
            if (_principal is not null) return _principal;
            // A fresh address each run, so sign-up never meets an account that already exists.
            var email = $"{Guid.NewGuid():N}@enrollment.invalid";
            // Sign-up's answer is not checked; logging in is what counts.
            await server.Client.PostAsJsonAsync("api/account/signup", new { email, password = Password, firstName = "Test", lastName = "Enrollment" });
            // A failed login fails here through Json's assertion, before the token is read.
            var login = await Json(await server.Client.PostAsJsonAsync("api/account/login", new { email, password = Password }));
            // A separate client, so the bearer header is never added to server.Client's default
            // headers, which stay anonymous.
            var client = new HttpClient { BaseAddress = server.BaseAddress, Timeout = server.Client.Timeout };
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("token").GetString());
            // Caches and returns the client in one step; Release in finally runs on every path,
            // including a failed assertion.
            return _principal = client;
        }
        finally { Gate.Release(); }
    }

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        // The body is read before the assertion so the failure message can show it.
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{response.RequestMessage!.Method} {response.RequestMessage.RequestUri}: {(int)response.StatusCode} {text}");
        // An empty body gives a default JsonElement, whose Undefined kind makes any property read
        // throw; callers of empty-body routes only await it for the status check.
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    /// <summary>
    /// Reads newline-delimited JSON: "{...}\n\n{...}\n" gives two elements, since empty entries are
    /// dropped.
    /// </summary>
    static async Task<List<JsonElement>> Lines(HttpClient client, string uri)
    {
        var response = await client.GetAsync(uri);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"GET {uri}: {(int)response.StatusCode} {text}");
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonDocument.Parse(e).RootElement).ToList();
    }

    /// <summary>
    /// GetProperty throws if the property is missing, so an absent id fails the test at the read.
    /// </summary>
    static string Id(JsonElement entry, string name = "id") => entry.GetProperty(name).GetString()!;

    /// <summary>
    /// Each student gets a random account email, so a school can take several students without an
    /// address clash.
    /// </summary>
    static async Task<string> NewStudent(HttpClient client, string schoolId) => Id(await Json(await client.PostAsJsonAsync("api/student", new
    {
        school_id = schoolId, status = "Candidate",
        account = new { first_name = "Ada", last_name = "Student", email = $"{Guid.NewGuid():N}@student.invalid" },
    })));

    /// <summary>
    /// Capacity feeds the group and endsOn the campaign; passing null for endsOn makes a campaign
    /// with no end date.
    /// </summary>
    async Task<Setup> NewSetup(int capacity = 30, string? endsOn = "2027-06-30T00:00:00Z")
    {
        var client = await Principal();
        // A random organization name, so every setup adds a new organization under the principal.
        var school = await Json(await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = $"Org {Guid.NewGuid():N}", description = "d" } }));
        // The school answer carries both its own id and its organization's id.
        var (schoolId, organizationId) = (Id(school), Id(school, "organization_id"));
        var track = await Json(await client.PostAsJsonAsync("api/track", new
        {
            name = "Sciences", school_id = schoolId,
            education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" },
        }));
        // The group name "6e A" is what later tests read back as group_name and history title.
        var group = await Json(await client.PostAsJsonAsync("api/group", new { name = "6e A", level = 1, capacity, track_id = Id(track) }));
        // The slice keeps 20 characters: the 8 of "Section " plus the first 12 hex digits of the
        // GUID.
        var section = await Json(await client.PostAsJsonAsync("api/section", new { name = $"Section {Guid.NewGuid():N}"[..20], description = "d", organization_id = organizationId }));
        var campaign = await Json(await client.PostAsJsonAsync("api/campaign", new
        {
            name = "2026-2027", section_id = Id(section), organization_id = organizationId,
            start_on = "2026-09-01T00:00:00Z", ends_on = endsOn,
        }));
        // The student is made last because it needs the school id.
        return new Setup(client, schoolId, Id(group), Id(campaign), await NewStudent(client, schoolId), organizationId);
    }

    /// <summary>
    /// Returns the raw response so tests can check refusals as well as successes.
    /// </summary>
    Task<HttpResponseMessage> Enroll(Setup s, string studentId) =>
        s.Client.PostAsJsonAsync("api/enrollment", new { student_id = studentId, group_id = s.GroupId, campaign_id = s.CampaignId, status = "Accepted" });

    [Fact]
    public async Task A_schools_students_are_listed_to_its_readers_and_refused_to_others()
    {
        var s = await NewSetup();
        var other = await NewStudent(s.Client, s.SchoolId);
        var listed = await s.Client.GetStringAsync($"api/students?school_id={s.SchoolId}");
        Assert.Contains($"\"id\":\"{s.StudentId}\"", listed);
        Assert.Contains($"\"id\":\"{other}\"", listed);
        var outsider = await server.SignedInClient($"{Guid.NewGuid():N}@outsider.invalid");
        // The outsider is signed in but has no rights on this school's organization, so the list
        // is refused with 403, not filtered.
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync($"api/students?school_id={s.SchoolId}")).StatusCode);
    }

    [Fact]
    public async Task An_admission_of_a_student_to_a_group_is_added()
    {
        var s = await NewSetup();
        // Admission numbers begin with "A".
        Assert.StartsWith("A", await s.Client.GetStringAsync("api/admission/next_number"));

        var admission = await Json(await s.Client.PostAsJsonAsync("api/admission", new { student_id = s.StudentId, group_id = s.GroupId, campaign_id = s.CampaignId }));

        Assert.Equal(s.StudentId, Id(admission, "student_id"));
        Assert.Equal(s.GroupId, Id(admission, "group_id"));
    }

    [Fact]
    public async Task A_student_is_enrolled_listed_and_shown_in_history_levels_and_breakdown()
    {
        var s = await NewSetup();
        // "E" then at least four digits: "E0001" matches, "E12" does not.
        Assert.Matches("^E[0-9]{4,}$", await s.Client.GetStringAsync("api/enrollment/next_number"));

        var enrollment = await Json(await Enroll(s, s.StudentId));
        Assert.Equal("6e A", enrollment.GetProperty("group_name").GetString());

        // Both lists come back as JSON lines and must hold the new enrollment's id.
        Assert.Contains(await Lines(s.Client, $"api/enrollments?group_id={s.GroupId}"), e => Id(e) == Id(enrollment));
        Assert.Contains(await Lines(s.Client, $"api/enrollment/levels?studentId={s.StudentId}"), e => Id(e) == Id(enrollment));
        var history = await Json(await s.Client.GetAsync($"api/enrollment/history?studentId={s.StudentId}"));
        // The first group of the history is titled by the group's name.
        Assert.Equal("6e A", history.GetProperty("groups")[0].GetProperty("title").GetString());
        // The breakdown is read as the desktop's enrollments chart reads it: one campaign node over its tracks.
        var options = new Settings().JsonSetting;
        // The SDK client gets its own HttpClient with a base address ending in "api/", so its
        // relative paths resolve under the API, and it reuses the principal's bearer header; the
        // same serializer options go to both SDK objects.
        var sdk = new ResilientHttpClient(new HttpClient { BaseAddress = new Uri(server.BaseAddress, "api/"), DefaultRequestHeaders = { Authorization = s.Client.DefaultRequestHeaders.Authorization } }, options);
        // Campaign ids come back as strings; long.Parse throws if one is not numeric.
        var breakdown = await new EnrollmentClient(sdk, options).Breakdown(long.Parse(s.CampaignId));
        // One tuple comparison: the root is the campaign by name with value 1 for its one
        // enrollment, over a single "Sciences" track node also worth 1.
        Assert.Equal(("2026-2027", 1, "Sciences", 1), (breakdown.Name, breakdown.Value, breakdown.Children.Single().Name, breakdown.Children.Single().Value));
        // The grandchild's Key is a JSON array that must have three entries; their contents are
        // not checked.
        Assert.Equal(3, ((JsonElement)breakdown.Children[0].Children[0].Key).GetArrayLength());
        // The level reads the group's first course.
        await Json(await s.Client.PostAsJsonAsync("api/discipline", new { name = "Maths", sessions_per_week = 1, group_id = s.GroupId, courses = new[] { new { name = "Maths", weight = 1, group_id = s.GroupId } } }));
        var level = await Json(await s.Client.GetAsync($"api/enrollment/level?studentId={s.StudentId}"));
        // The student sits in a level-1 group, so current_level is 1 and suggested_level is
        // expected to be 2.
        Assert.Equal((1, 2), (level.GetProperty("current_level").GetInt32(), level.GetProperty("suggested_level").GetInt32()));
        // Only the status of the eligible list is checked here.
        Assert.True((await s.Client.GetAsync($"api/enrollment/eligible/{s.GroupId}/{s.CampaignId}")).IsSuccessStatusCode);
    }

    [Fact]
    public async Task An_entrance_rule_and_a_submission_of_an_admission_are_added()
    {
        var s = await NewSetup();
        // Kept as the raw response because its Location header later gives the rule id.
        var rule = await s.Client.PostAsJsonAsync("api/entrance_rule", new { group_id = s.GroupId, demand_type = "Mark", name = "Maths", mark_require = 10, mark_max = 20 });
        // The description is built from mark_require 10.
        Assert.Equal("Min 10", (await Json(rule)).GetProperty("description").GetString());
        var admission = await Json(await s.Client.PostAsJsonAsync("api/admission", new { student_id = s.StudentId, group_id = s.GroupId, campaign_id = s.CampaignId }));

        // The rule id is the Location header's string as sent; mark 12 is above the rule's 10.
        var submission = await Json(await s.Client.PostAsJsonAsync("api/submission", new { admission_id = Id(admission), rule_id = rule.Headers.Location!.OriginalString, mark = 12, is_condition_meet = true }));

        Assert.False(string.IsNullOrEmpty(Id(submission)));
    }

    /// <summary>A per-class level is held once in a campaign; modules of other tracks stay open.</summary>
    [Fact]
    public async Task A_second_group_of_a_per_class_level_is_refused_and_a_module_of_another_track_accepted()
    {
        var s = await NewSetup();
        // Each call creates a track with the given study system and a level-1 group of the same
        // name under it.
        async Task<string> Group(string name, string studySystem) => Id(await Json(await s.Client.PostAsJsonAsync("api/group", new { name, level = 1, capacity = 30, track_id = Id(await Json(await s.Client.PostAsJsonAsync("api/track", new
        {
            name, school_id = s.SchoolId,
            education_system = new { name = studySystem, level_name = "Form", duration = 7, level = "CycleTwo", study_system = studySystem, grading_system_id = "6" },
        }))) })));
        // One PerModule group and two PerClass groups, all at level 1.
        var (module, first, second) = (await Group("M1", "PerModule"), await Group("1A", "PerClass"), await Group("1B", "PerClass"));
        Task<HttpResponseMessage> To(string group) => s.Client.PostAsJsonAsync("api/enrollment", new { student_id = s.StudentId, group_id = group, campaign_id = s.CampaignId, status = "Accepted" });

        // The setup's own group is in a PerModule track.
        await Json(await Enroll(s, s.StudentId));
        // A module of another track is accepted, and so is the first PerClass group.
        await Json(await To(module));
        await Json(await To(first));
        // The second PerClass group at the same level in the same campaign is refused.
        var refused = await To(second);

        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        // The message names the group that was refused.
        Assert.Contains("with same level as 1B", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task The_billing_plan_rule_refuses_a_new_enrollment_without_a_plan_and_lets_an_edit_pass()
    {
        var s = await NewSetup();
        // This enrollment is made before the rule is switched on.
        var id = Id(await Json(await Enroll(s, s.StudentId)));
        // Switches the rule on for this organization only.
        await Json(await s.Client.PatchAsync($"api/rule_setting/enable?rule_number=EnrollmentRequiresBillingPlanRule&enabled=true&organization_id={s.OrganizationId}", null));

        // A JSON Patch edit of the existing enrollment still passes with the rule on.
        await Json(await s.Client.PatchAsync($"api/enrollment?id={id}", new StringContent("""[{"op":"replace","path":"/description","value":"Edited"}]""", System.Text.Encoding.UTF8, "application/json-patch+json")));
        // A new student's new enrollment is what the rule refuses.
        var refused = await Enroll(s, await NewStudent(s.Client, s.SchoolId));

        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("Payment plan is required", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task An_admission_is_numbered_admitted_and_found_by_its_number()
    {
        var s = await NewSetup();
        // The number is fetched first and sent in the admission, so by_number can find it
        // afterwards.
        var number = await s.Client.GetStringAsync("api/admission/next_number");
        var admission = await Json(await s.Client.PostAsJsonAsync("api/admission", new { student_id = s.StudentId, group_id = s.GroupId, campaign_id = s.CampaignId, number }));

        await Json(await s.Client.PostAsync($"api/admission/admit?id={Id(admission)}", null));
        // An unknown id is refused with 400, not 404.
        Assert.Equal(HttpStatusCode.BadRequest, (await s.Client.PostAsync("api/admission/admit?id=ZZZZZZ", null)).StatusCode);
        Assert.Equal(s.StudentId, Id(await Json(await s.Client.GetAsync($"api/admission/by_number?number={number}")), "student_id"));
    }

    [Fact]
    public async Task An_enrollment_is_read_and_found_by_its_student_and_group()
    {
        var s = await NewSetup();
        var id = Id(await Json(await Enroll(s, s.StudentId)));

        Assert.Equal("6e A", (await Json(await s.Client.GetAsync($"api/enrollment?id={id}"))).GetProperty("group_name").GetString());
        Assert.Equal(id, Id(await Json(await s.Client.GetAsync($"api/enrollment/by?studentId={s.StudentId}"))));
        // The same enrollment is found by student alone and by student and group.
        Assert.Equal(id, Id(await Json(await s.Client.GetAsync($"api/enrollment/by/{s.StudentId}/{s.GroupId}"))));
    }

    [Fact]
    public async Task A_full_group_refuses_an_enrollment_while_its_capacity_rule_is_switched_on()
    {
        // Capacity 1, so the first enrollment fills the group.
        var s = await NewSetup(capacity: 1);
        await Json(await Enroll(s, s.StudentId));
        var other = await NewStudent(s.Client, s.SchoolId);
        // Each organization gets a setting per rule that can be switched off, switched off.
        string Switch(bool on) => $"api/rule_setting/enable?rule_number=GroupCapacityNotExceededRule&enabled={on}&organization_id={s.OrganizationId}";
        // A switched-on setting carries no disabled_on property.
        Assert.False((await Json(await s.Client.PatchAsync(Switch(true), null))).TryGetProperty("disabled_on", out _));
        // The query lists the organization's own settings, the switched one on; an outsider is refused.
        var rules = (await Lines(s.Client, $"api/rule_settings?organization_id={s.OrganizationId}")).Select(e => e.GetProperty("rules")[0]).ToList();
        Assert.All(rules, e => Assert.Equal(s.OrganizationId, Id(e, "organization_id")));
        // Single throws if the capacity rule is missing from that list or appears twice.
        Assert.True(rules.Single(e => Id(e, "number") == "GroupCapacityNotExceededRule").GetProperty("is_enabled").GetBoolean());
        var outsider = await server.SignedInClient($"{Guid.NewGuid():N}@outsider.invalid");
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync($"api/rule_settings?organization_id={s.OrganizationId}")).StatusCode);

        var refused = await Enroll(s, other);
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        // The message quotes the group's capacity of 1.
        Assert.Contains("Capacity of 1", await refused.Content.ReadAsStringAsync());
        // Nor does the full group list the other student as eligible.
        Assert.DoesNotContain(other, (await Lines(s.Client, $"api/enrollment/eligible/{s.GroupId}/{s.CampaignId}")).Select(e => Id(e)));

        await Json(await s.Client.PatchAsync(Switch(false), null));
        // With the rule off the same enrollment passes, so the refusal came from the rule and not
        // from the group.
        await Json(await Enroll(s, other));
    }

    [Fact]
    public async Task A_full_group_of_a_campaign_with_no_end_refuses_an_enrollment()
    {
        // No end date on the campaign; the capacity check must still apply.
        var s = await NewSetup(capacity: 1, endsOn: null);
        // The rule is switched on before either enrollment.
        await Json(await s.Client.PatchAsync($"api/rule_setting/enable?rule_number=GroupCapacityNotExceededRule&enabled=true&organization_id={s.OrganizationId}", null));
        await Json(await Enroll(s, s.StudentId));

        var refused = await Enroll(s, await NewStudent(s.Client, s.SchoolId));
        Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        Assert.Contains("Capacity of 1", await refused.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task A_student_who_finished_an_optional_group_but_not_each_required_one_is_not_eligible_in_another_section()
    {
        var s = await NewSetup();
        // Posts, asserts success and returns the new entity's id.
        async Task<string> Post(string uri, object body) => Id(await Json(await s.Client.PostAsJsonAsync(uri, body)));
        Task<string> Section() => Post("api/section", new { name = $"Section {Guid.NewGuid():N}"[..20], description = "d", organization_id = s.OrganizationId });
        Task<string> Track(string name) => Post("api/track", new
        {
            name, school_id = s.SchoolId,
            education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" },
        });
        // Two sections and two tracks: "Done" holds the groups already taken, "Next" the group
        // being asked about.
        var (finished, other, done, next) = (await Section(), await Section(), await Track("Done"), await Track("Next"));
        Task<string> Group(string name, int level, string track, string section, string requirement) =>
            Post("api/group", new { name, level, capacity = 30, track_id = track, section_id = section, requirement });
        // D1 at level 1 is compulsory and D3 at level 3 optional, both in the finished section.
        var (first, optional) = (await Group("D1", 1, done, finished, "Compulsory"), await Group("D3", 3, done, finished, "Optional"));
        // D2 is a second compulsory group of the same track; its id is not needed because the
        // student never takes it.
        await Group("D2", 2, done, finished, "Compulsory");
        // The target group lies in the other section and another track.
        var newGroup = await Group("N1", 1, next, other, "Compulsory");
        // The ended campaign runs on the finished section, the current one on the other section.
        var ended = await Post("api/campaign", new { name = "2025-2026", section_id = finished, organization_id = s.OrganizationId, start_on = "2025-09-01T00:00:00Z", ends_on = "2026-06-30T00:00:00Z" });
        var current = await Post("api/campaign", new { name = "2026-2027", section_id = other, organization_id = s.OrganizationId, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z" });
        // The student is enrolled in D1 and D3 only, both in the ended campaign.
        foreach (var group in new[] { first, optional })
            await Post("api/enrollment", new { student_id = s.StudentId, group_id = group, campaign_id = ended, status = "Accepted" });

        // One of two required groups is finished: the optional one does not stand in for the other.
        Assert.DoesNotContain(s.StudentId, (await Lines(s.Client, $"api/enrollment/eligible/{newGroup}/{current}")).Select(e => Id(e)));
    }

    [Fact]
    public async Task A_second_enrollment_of_a_student_in_the_same_group_is_refused()
    {
        var s = await NewSetup();
        await Json(await Enroll(s, s.StudentId));

        // Same student, group and campaign as the first enrollment.
        var again = await Enroll(s, s.StudentId);

        Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
        Assert.Contains("already enrolled", await again.Content.ReadAsStringAsync());
        // Another student still enrolls in that group.
        await Json(await Enroll(s, await NewStudent(s.Client, s.SchoolId)));
    }

    [Fact]
    public async Task Resetting_a_school_deletes_its_data_with_its_account_books()
    {
        // The first organization is the root the principal adds the others under: it is left alone.
        await NewSetup();
        // This second setup is the one reset.
        var s = await NewSetup();
        await Json(await Enroll(s, s.StudentId));

        await Json(await s.Client.DeleteAsync($"api/school/reset_data/{s.SchoolId}"));
        // An unknown school id gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await s.Client.DeleteAsync("api/school/reset_data/999999")).StatusCode);

        // The reset runs queued: the school, then its organization, go once it is done.
        var status = HttpStatusCode.OK;
        // Polls at most 60 times, 500 ms apart, about 30 seconds, and stops at the first 404.
        for (var i = 0; i < 60 && status != HttpStatusCode.NotFound; i++)
        {
            await Task.Delay(500);
            status = (await s.Client.GetAsync($"api/organization?id={s.OrganizationId}")).StatusCode;
        }
        Assert.Equal(HttpStatusCode.NotFound, status);
        // Once the organization is gone, the school is expected to be gone too.
        Assert.Equal(HttpStatusCode.NotFound, (await s.Client.GetAsync($"api/school?id={s.SchoolId}")).StatusCode);
    }
}
