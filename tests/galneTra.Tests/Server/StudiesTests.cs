/*
 * Drives the studies routes of a server started for this class alone. Each test works as the
 * server's first account, creates its own organization and school, then builds records over HTTP
 * and checks what the routes return. Json and Lines turn a response into one JSON node or a list
 * of NDJSON lines, and they fail the test with the request, status and body when it is not a
 * success. Separate accounts from SignUp belong to no organization and show the refusals. The
 * builders must run in dependency order: a group needs a track, a discipline needs a group, and a
 * lesson, mark or enrollment needs a campaign.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using galneTra.Academics.ViewModels;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Settings;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Studies (015) through the real routes: tracks, groups, disciplines and courses, activities, grading and
/// attendance figures, each run by its own signed-up account in its own organization and school.
/// </summary>
[Collection("server")]
public class StudiesTests(OwnServer own) : IClassFixture<OwnServer>
{
    /// <summary>
    /// OwnServer is a class fixture, so these tests get a process and database of their own, and
    /// the first account signed up here becomes that server's root.
    /// </summary>
    readonly ServerFixture server = own.Server;

    /// <summary>A signed-in client with an organization and a school of its own.</summary>
    sealed record School(HttpClient Client, string OrganizationId, string SchoolId);

    /// <summary>
    /// Static because xUnit makes a new instance of the class for each test; the one-slot semaphore
    /// keeps two tests from both signing up a principal.
    /// </summary>
    static readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// The cached principal, set by the first NewUser call and reused by every later one.
    /// </summary>
    static HttpClient? _principal;

    /// <summary>The server's first account: only it may add organizations (the first is the root).</summary>
    async Task<HttpClient> NewUser()
    {
        await Gate.WaitAsync();
        // The ??= runs inside the gate, so only the first caller signs up, and the rest wait and
        // then get the same client.
        try { return _principal ??= await SignUp(); }
        finally { Gate.Release(); }
    }

    /// <summary>
    /// Each call makes a brand-new account with a unique e-mail and no organization, so its
    /// requests show what an outsider is refused.
    /// </summary>
    async Task<HttpClient> SignUp()
    {
        var email = $"studies-{Guid.NewGuid():N}@example.invalid";
        // The long timeout leaves room for slow routes on a freshly started server.
        var client = new HttpClient { BaseAddress = server.BaseAddress, Timeout = TimeSpan.FromSeconds(60) };
        // Sign-up answers 400 while it still creates the account (a separate fault); logging in is what counts.
        await client.PostAsJsonAsync("api/account/signup", new { email, password = "Passw0rd!x", firstName = "Stu", lastName = "Dies" });
        // Json asserts the login succeeded, so a failed sign-up shows up here with the login's
        // status and body.
        var login = await Json(await client.PostAsJsonAsync("api/account/login", new { email, password = "Passw0rd!x" }));
        // The token becomes the client's default header, so every later request from this client
        // is signed.
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)login["token"]!);
        return client;
    }

    async Task<School> NewSchool()
    {
        // All schools share the principal's client, because only the root account may add the
        // organizations they need.
        var client = await NewUser();
        // The organization name carries a fresh Guid, so repeated calls by the same principal
        // never collide on the name.
        var school = await Json(await client.PostAsJsonAsync("api/school",
            new { academy = "Academy", organization = new { name = $"Org {Guid.NewGuid():N}", description = "Studies" } }));
        // The response gives both the new school's id and the id of the organization it was
        // created under.
        return new School(client, (string)school["organization_id"]!, (string)school["id"]!);
    }

    /// <summary>
    /// The body is read before the assert, so a failure message carries the server's answer.
    /// </summary>
    static async Task<JsonNode> Json(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        // The message shows the method and URI taken from the request that produced this response.
        Assert.True(response.IsSuccessStatusCode, $"{response.RequestMessage!.Method} {response.RequestMessage.RequestUri}: {(int)response.StatusCode} {text}");
        return JsonNode.Parse(text)!;
    }

    /// <summary>The lines of a streamed (NDJSON) answer.</summary>
    static async Task<List<JsonNode>> Lines(HttpClient client, string uri)
    {
        // Unlike Json, this helper takes the URI itself, so the failure message is built from it.
        var response = await client.GetAsync(uri);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"GET {uri}: {(int)response.StatusCode} {text}");
        // Splitting on newlines and dropping empty entries ignores a trailing newline; an empty
        // body gives an empty list.
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonNode.Parse(e)!).ToList();
    }

    /// <summary>
    /// Sends a one-operation JSON Patch; for example, path "/name" and value "Letters" give
    /// [{"op":"replace","path":"/name","value":"Letters"}].
    /// </summary>
    static Task<HttpResponseMessage> Patch(HttpClient client, string uri, string path, object value) =>
        client.PatchAsync(uri, new StringContent(new JsonArray(new JsonObject { ["op"] = "replace", ["path"] = path, ["value"] = JsonValue.Create(value) }).ToJsonString(),
            Encoding.UTF8, "application/json-patch+json"));

    /// <summary>
    /// The track is posted with its own education system named "System " plus the track name. The
    /// grading system id is sent as a string.
    /// </summary>
    static async Task<string> NewTrack(School s, string name, int gradingSystem = 6) => (string)(await Json(await s.Client.PostAsJsonAsync("api/track", new
    {
        name, school_id = s.SchoolId,
        education_system = new { name = $"System {name}", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = $"{gradingSystem}" },
    })))["id"]!;

    /// <summary>
    /// Every group gets capacity 30; level is the only number a caller chooses.
    /// </summary>
    static async Task<string> NewGroup(School s, string trackId, string name, int level) =>
        (string)(await Json(await s.Client.PostAsJsonAsync("api/group", new { name, level, capacity = 30, track_id = trackId })))["id"]!;

    [Fact]
    public async Task Tracks_are_created_read_counted_updated_and_deleted()
    {
        // Each test starts from a new school, so the counts checked below cover only its own
        // records.
        var s = await NewSchool();
        var trackId = await NewTrack(s, "Sciences");
        await NewGroup(s, trackId, "6e A", 1);
        await NewGroup(s, trackId, "5e A", 2);

        Assert.Equal("Sciences", (string)(await Json(await s.Client.GetAsync($"api/track?id={trackId}")))["name"]!);
        // The count route answers a bare number as text, not as JSON.
        Assert.Equal("1", await s.Client.GetStringAsync($"api/track/count?schoolId={s.SchoolId}"));
        Assert.Single(await Lines(s.Client, $"api/tracks?school_id={s.SchoolId}"));
        // Two groups were added to this track above, one at level 1 and one at level 2.
        Assert.Equal("2", await s.Client.GetStringAsync($"api/track/groups_count?id={trackId}"));
        // The exact text the route returns for this track's two groups, at levels 1 and 2.
        Assert.Equal("{\"1\":1,\"2\":2}", await s.Client.GetStringAsync($"api/track/levels?id={trackId}"));
        // The diploma text joins the education system name made by NewTrack, " en ", and the track
        // name.
        Assert.Equal("System Sciences en Sciences", (string)(await Lines(s.Client, $"api/track/diplomas?schoolId={s.SchoolId}")).Single()!);
        Assert.Empty(await Lines(s.Client, $"api/track/track_rules?schoolId={s.SchoolId}"));

        // The rename goes through Patch and is then read back from the server.
        Assert.True((await Patch(s.Client, $"api/track?id={trackId}", "/name", "Letters")).IsSuccessStatusCode);
        Assert.Equal("Letters", (string)(await Json(await s.Client.GetAsync($"api/track?id={trackId}")))["name"]!);

        // A second track is made only to delete it, which brings the count back to 1.
        var other = await NewTrack(s, "Arts");
        Assert.True((await s.Client.DeleteAsync($"api/track?id={other}")).IsSuccessStatusCode);
        Assert.Equal("1", await s.Client.GetStringAsync($"api/track/count?schoolId={s.SchoolId}"));
    }

    [Fact]
    public async Task A_track_name_is_unique_within_its_school()
    {
        var s = await NewSchool();
        await NewTrack(s, "Sciences");
        // The second post reuses the name already taken in this school.
        var again = await s.Client.PostAsJsonAsync("api/track", new { name = "Sciences", school_id = s.SchoolId });
        Assert.False(again.IsSuccessStatusCode);
        // An account in no organization may not add one to the school.
        Assert.Equal(HttpStatusCode.Forbidden, (await (await SignUp()).PostAsJsonAsync("api/track", new { name = "Arts", school_id = s.SchoolId })).StatusCode);
        // Still 1: neither the repeated name nor the outsider's track was stored.
        Assert.Equal("1", await s.Client.GetStringAsync($"api/track/count?schoolId={s.SchoolId}"));
    }

    [Fact]
    public async Task Groups_are_listed_by_track_and_as_the_school_tree()
    {
        // Both groups are at level 1 on the same track.
        var s = await NewSchool();
        var trackId = await NewTrack(s, "Sciences");
        var a = await NewGroup(s, trackId, "6e A", 1);
        var b = await NewGroup(s, trackId, "6e B", 1);

        var group = await Json(await s.Client.GetAsync($"api/group?id={a}"));
        Assert.Equal("6e A", (string)group["name"]!);
        // Order() sorts the names so the check does not depend on the order of the stream.
        Assert.Equal(new[] { "6e A", "6e B" }, (await Lines(s.Client, $"api/group/by?track_id={trackId}")).Select(e => (string)e["name"]!).Order());
        Assert.Equal(2, (await Lines(s.Client, $"api/groups?school_id={s.SchoolId}")).Count);
        Assert.Equal(2, (await Lines(s.Client, $"api/group/get_async?track_id={trackId}")).Count);
        // The dictionary maps each group name to its id.
        Assert.Equal(a, (string)(await Json(await s.Client.GetAsync($"api/group/groups_dictionary?trackId={trackId}")))["6e A"]!);
        // Only the prefix of the next number is checked.
        Assert.StartsWith("G", await s.Client.GetStringAsync("api/group/next_number"));

        // The tree has one line per track, each holding that track's groups.
        var tree = (await Lines(s.Client, $"api/group/group_three?school_id={s.SchoolId}")).Single();
        Assert.Equal("Sciences", (string)tree["name"]!);
        Assert.Equal(2, tree["groups"]!.AsArray().Count);
        // The caller teaches no group yet.
        Assert.Empty(await Lines(s.Client, $"api/group/staff_group_three?school_id={s.SchoolId}"));

        // Group b is renamed, read back and deleted, so group a is left alone on the track.
        Assert.True((await Patch(s.Client, $"api/group?id={b}", "/name", "6e C")).IsSuccessStatusCode);
        Assert.Equal("6e C", (string)(await Json(await s.Client.GetAsync($"api/group?id={b}")))["name"]!);
        Assert.True((await s.Client.DeleteAsync($"api/group?id={b}")).IsSuccessStatusCode);
        Assert.Single(await Lines(s.Client, $"api/group/by?track_id={trackId}"));
    }

    [Fact]
    public async Task Disciplines_carry_their_courses_and_study_languages()
    {
        var s = await NewSchool();
        var groupId = await NewGroup(s, await NewTrack(s, "Sciences"), "6e A", 1);
        // The discipline is created with one course of weight 2 and a study language, in a single
        // post.
        var discipline = await Json(await s.Client.PostAsJsonAsync("api/discipline", new
        {
            name = "Maths", sessions_per_week = 3, group_id = groupId, study_language = "Ewe",
            courses = new[] { new { name = "Maths", weight = 2, group_id = groupId } },
        }));
        // This id addresses the discipline's course together with the group id.
        var disciplineId = (string)discipline["id"]!;

        // The course posted inside the discipline comes back with its weight.
        var course = (await Json(await s.Client.GetAsync($"api/discipline?id={disciplineId}")))["courses"]!.AsArray().Single()!;
        Assert.Equal(2, (int)course["weight"]!);
        // A course is addressed by group id and discipline id, not by an id of its own.
        Assert.Equal("Maths", (string)(await Json(await s.Client.GetAsync($"api/course/{groupId}/{disciplineId}")))["name"]!);
        // The list holds this group's courses only.
        Assert.Equal(groupId, (string)Assert.Single(await Lines(s.Client, $"api/courses?group_id={groupId}"))["group_id"]!);
        Assert.Contains("Ewe", (await Lines(s.Client, "api/discipline/study_languages")).Select(e => (string)e!));

        // Only an account that may write the discipline sets its specialists.
        var staffId = (string)(await Json(await s.Client.PostAsJsonAsync("api/staff", new { organization_id = s.OrganizationId, account = new { email = $"spec-{Guid.NewGuid():N}@example.invalid", first_name = "Spe", last_name = "Cialist" } })))["id"]!;
        // A fresh outsider account gets 403, while the owner's same request below succeeds.
        Assert.Equal(HttpStatusCode.Forbidden, (await (await SignUp()).PatchAsync($"api/discipline/specialty/{staffId}/{disciplineId}?specialty=true", null)).StatusCode);
        Assert.True((await s.Client.PatchAsync($"api/discipline/specialty/{staffId}/{disciplineId}?specialty=true", null)).IsSuccessStatusCode);

        // The course is removed through the same group/discipline route used to read it.
        Assert.True((await s.Client.DeleteAsync($"api/course/{groupId}/{disciplineId}")).IsSuccessStatusCode);
        // Filtered by organization and group, the list no longer holds a course of this group.
        Assert.DoesNotContain(await Lines(s.Client, $"api/courses?organization_id={s.OrganizationId}&group_id={groupId}"), e => (string)e["group_id"]! == groupId);
    }

    [Fact]
    public async Task Activities_are_seeded_created_and_refuse_an_unknown_room()
    {
        var s = await NewSchool();
        // A new school already gets a non-empty list of seeded activities.
        Assert.NotEmpty(await Lines(s.Client, $"api/activity/seed?schoolId={s.SchoolId}"));

        // A new activity starts with no rooms, which the empty check below relies on.
        var activityId = (string)(await Json(await s.Client.PostAsJsonAsync("api/activity", new { name = "Football", school_id = s.SchoolId })))["id"]!;
        Assert.Equal("Football", (string)(await Json(await s.Client.GetAsync($"api/activity?id={activityId}")))["name"]!);
        // Single with a predicate requires exactly one line with this id in the organization's
        // list.
        Assert.Single(await Lines(s.Client, $"api/activities?organization_id={s.OrganizationId}"), e => (string)e["id"]! == activityId);
        // Every activity listed by school belongs to this school.
        Assert.All(await Lines(s.Client, $"api/activities?school_id={s.SchoolId}"), e => Assert.Equal(s.SchoolId, (string)e["school_id"]!));
        // The new activity has no room yet.
        Assert.Empty(await Lines(s.Client, $"api/activity/rooms?activityId={activityId}"));
        // The room is posted with its building described inline.
        var roomId = (string)(await Json(await s.Client.PostAsJsonAsync("api/room", new { name = "Pitch", capacity = 30, building = new { name = "Grounds", school_id = s.SchoolId } })))["id"]!;
        // Linking uses the activity and room ids as path segments.
        Assert.True((await s.Client.PostAsync($"api/activity/{activityId}/{roomId}", null)).IsSuccessStatusCode);
        // The linked room is now the only one listed for the activity.
        Assert.Equal(roomId, (string)Assert.Single(await Lines(s.Client, $"api/activity/rooms?activityId={activityId}"))["id"]!);
        // Unlinking uses the same path with DELETE, which empties the list again.
        Assert.True((await s.Client.DeleteAsync($"api/activity/{activityId}/{roomId}")).IsSuccessStatusCode);
        Assert.Empty(await Lines(s.Client, $"api/activity/rooms?activityId={activityId}"));
        // Linking a room has its own route beside the activity's own add.
        Assert.False((await s.Client.PostAsync($"api/activity/{activityId}/ZZZZ", null)).IsSuccessStatusCode);
    }

    [Fact]
    public async Task Rooms_are_added_to_their_school_buildings_and_listed()
    {
        var s = await NewSchool();
        var activityId = (string)(await Json(await s.Client.PostAsJsonAsync("api/activity", new { name = "Lab", school_id = s.SchoolId })))["id"]!;
        // Adds a room to a building named by the caller; with no activities passed, params sends
        // an empty array.
        Task<HttpResponseMessage> AddRoom(HttpClient client, string name, string building, params object[] activities) =>
            client.PostAsJsonAsync("api/room", new { name, capacity = 30, building = new { name = building, school_id = s.SchoolId }, activities });

        // Only B12 is linked to the activity, so it is the single room listed for it below.
        var roomId = (string)(await Json(await AddRoom(s.Client, "B12", "Main", new { id = activityId })))["id"]!;
        await Json(await AddRoom(s.Client, "B13", "Main"));
        await Json(await AddRoom(s.Client, "C1", "Annex"));

        var buildings = await Lines(s.Client, $"api/room/buildings?school_id={s.SchoolId}");
        // Main holds B12 and B13, and C1 went to Annex.
        Assert.Equal(2, buildings.Single(e => (string)e["name"]! == "Main")["rooms"]!.AsArray().Count);
        // Main's capacity is the sum of its rooms: 30 + 30 = 60.
        Assert.Equal(60, (int)buildings.Single(e => (string)e["name"]! == "Main")["capacity"]!);
        // All three rooms, across both buildings, belong to the school.
        Assert.Equal(3, (await Lines(s.Client, $"api/rooms?school_id={s.SchoolId}")).Count);
        Assert.Equal(roomId, (string)(await Lines(s.Client, $"api/activity/rooms?activityId={activityId}")).Single()["id"]!);

        // A name is taken once per school; a blank name and an account without the school's rights are refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await AddRoom(s.Client, "B13", "Annex")).StatusCode);
        // A blank name is refused with 400 as well.
        Assert.Equal(HttpStatusCode.BadRequest, (await AddRoom(s.Client, "", "Main")).StatusCode);
        var stranger = await SignUp();
        // The outsider is refused for a building that already exists.
        Assert.Equal(HttpStatusCode.Forbidden, (await AddRoom(stranger, "D1", "Main")).StatusCode);
        // The outsider is refused for a new building as well.
        Assert.Equal(HttpStatusCode.Forbidden, (await AddRoom(stranger, "D1", "Tower")).StatusCode);
        // Still two buildings, so the refused request did not create Tower.
        Assert.Equal(2, (await Lines(s.Client, $"api/room/buildings?school_id={s.SchoolId}")).Count);
    }

    /// <summary>A section and a campaign of the school's organization; returns the campaign's id.</summary>
    static async Task<string> NewCampaign(School s) => (string)(await Json(await s.Client.PostAsJsonAsync("api/campaign", new
    {
        name = "2026-2027", organization_id = s.OrganizationId, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z",
        section_id = (string)(await Json(await s.Client.PostAsJsonAsync("api/section", new { name = $"S{Guid.NewGuid():N}"[..20], description = "d", organization_id = s.OrganizationId })))["id"]!,
    })))["id"]!;

    /// <summary>
    /// The discipline gets one course with the same name and the given weight, so a weight chosen
    /// here reaches the marks.
    /// </summary>
    static async Task<string> NewDiscipline(School s, string groupId, string name, int weight) => (string)(await Json(await s.Client.PostAsJsonAsync("api/discipline",
        new { name, sessions_per_week = 1, group_id = groupId, courses = new[] { new { name, weight, group_id = groupId } } })))["id"]!;

    [Fact]
    public async Task Lessons_are_created_updated_and_deleted()
    {
        var s = await NewSchool();
        // Builds the discipline through a track and a group in one expression.
        var disciplineId = await NewDiscipline(s, await NewGroup(s, await NewTrack(s, "Sciences"), "6e A", 1), "Maths", 1);
        var campaignId = await NewCampaign(s);
        // Only the title, the discipline and the campaign vary between the adds below.
        Task<HttpResponseMessage> Add(HttpClient client, string name, string campaign) =>
            client.PostAsJsonAsync("api/lesson", new { name, discipline_id = disciplineId, campaign_id = campaign });

        // A valid add gives the lesson used for the patch, read and delete checks.
        var lessonId = (string)(await Json(await Add(s.Client, "Fractions", campaignId)))["id"]!;
        Assert.True((await Patch(s.Client, $"api/lesson?id={lessonId}", "/name", "Decimals")).IsSuccessStatusCode);
        Assert.Equal("Decimals", (string)(await Json(await s.Client.GetAsync($"api/lesson?id={lessonId}")))["name"]!);

        // A title is required (also when patched), the campaign must exist, and the writer needs the organization's rights.
        Assert.Equal(HttpStatusCode.BadRequest, (await Add(s.Client, "", campaignId)).StatusCode);
        // A blank title sent through a patch is refused with 400 as well.
        Assert.Equal(HttpStatusCode.BadRequest, (await Patch(s.Client, $"api/lesson?id={lessonId}", "/name", "")).StatusCode);
        // "99999" serves as an id no campaign has, which gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await Add(s.Client, "Sets", "99999")).StatusCode);
        // A fresh outsider account is refused with 403 even with a valid campaign.
        Assert.Equal(HttpStatusCode.Forbidden, (await Add(await SignUp(), "Sets", campaignId)).StatusCode);

        // After the delete, reading the lesson gives 404.
        Assert.True((await s.Client.DeleteAsync($"api/lesson?id={lessonId}")).IsSuccessStatusCode);
        // A deleted lesson reads as not found rather than as an empty body.
        Assert.Equal(HttpStatusCode.NotFound, (await s.Client.GetAsync($"api/lesson?id={lessonId}")).StatusCode);
    }

    [Fact]
    public async Task Marks_weigh_as_their_course_in_averages_and_rank()
    {
        var s = await NewSchool();
        var groupId = await NewGroup(s, await NewTrack(s, "Sciences"), "6e A", 1);
        var campaignId = await NewCampaign(s);
        // Graded, so marks can be posted against schedules of this activity.
        var activityId = (string)(await Json(await s.Client.PostAsJsonAsync("api/activity", new { name = "Exam", school_id = s.SchoolId, is_graded = true })))["id"]!;
        // Each schedule gets its own discipline, whose single course has the given weight, with
        // one weekly Monday session.
        async Task<string> Schedule(int weight) => (string)(await Json(await s.Client.PostAsJsonAsync("api/schedule", new
        {
            discipline_id = await NewDiscipline(s, groupId, $"D{weight}", weight), activity_id = activityId,
            r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, start_on = "2026-10-05T00:00:00Z", ends_on = "2026-10-06T00:00:00Z", start_at = "2026-10-05T08:00:00Z", ends_at = "2026-10-05T10:00:00Z" },
        })))["id"]!;
        // Each student is created and enrolled as accepted in this group and campaign.
        Task<string> Student(string name) => NewStudent(s, groupId, campaignId, name);
        // heavy is on a weight-3 course and light on a weight-1 course.
        var (heavy, light) = (await Schedule(3), await Schedule(1));
        // The tuple awaits Ada before Bob, so both exist before any mark is posted.
        var (ada, bob) = (await Student("Ada"), await Student("Bob"));
        // Ada and Bob each get one mark on each schedule.
        foreach (var (student, schedule, score) in new[] { (ada, heavy, 16), (ada, light, 4), (bob, heavy, 10), (bob, light, 20) })
            Assert.Equal(score == 4 || score == 20 ? 1 : 3, (int)(await Json(await s.Client.PostAsJsonAsync("api/mark", new { student_id = student, schedule_id = schedule, score })))["weight"]!);

        // (16×3 + 4×1) / 4 = 13 against (10×3 + 20×1) / 4 = 12.5.
        var filter = $"group_id={groupId}&campaign_id={campaignId}&start_on=2026-09-01&ends_on=2027-06-30";
        // The average comes back as a key/value pair, so the figure is read from "key".
        Assert.Equal(13, (double)(await Json(await s.Client.GetAsync($"api/mark/average?student_id={ada}&{filter}")))["key"]!);
        // The gpa route gives Bob's weighted 12.5, the same figure as an average.
        Assert.Equal(12.5, (double)(await Json(await s.Client.GetAsync($"api/mark/gpa?student_id={bob}&{filter}")))["key"]!);
        // Bob ranks 2nd because his 12.5 is below Ada's 13.
        Assert.Equal(2, (int)(await Json(await s.Client.GetAsync($"api/mark/rank?student_id={bob}&{filter}")))["rank"]!);
        // In the group list, the line at rank 1 has the average as the text "13".
        Assert.Equal("13", (string)(await Lines(s.Client, $"api/mark/avg?{filter}")).Single(e => (int)e["rank"]! == 1)["avg"]!);
        // 16 is Ada's mark on the weight-3 course, shown against the maximum of 20.
        Assert.Equal("Average 16 /20", (string)(await Lines(s.Client, $"api/discipline/by_student?studentId={ada}")).First()["description"]!);
        // A student has one mark per schedule.
        Assert.False((await s.Client.PostAsJsonAsync("api/mark", new { student_id = ada, schedule_id = heavy, score = 1 })).IsSuccessStatusCode);
    }

    [Fact]
    public async Task Grading_systems_are_served()
    {
        // Any signed-in account can read the grading systems; one of them must have a maximum of
        // 20.
        var systems = await Lines(await NewUser(), "api/grading_systems");
        Assert.Contains(systems, e => (int)e["max"]! == 20);
    }

    [Fact]
    public async Task Education_systems_and_grade_scales_are_kept_by_the_root_administrator()
    {
        // Ensures the principal exists and has created an organization before it acts as
        // administrator.
        await NewSchool();
        // This is the same cached principal that NewSchool used.
        var client = await NewUser();
        // The grading system id is sent as a string, as in NewTrack.
        var system = (string)(await Json(await client.PostAsJsonAsync("api/education_system", new { name = "Lycée", level_name = "Form", duration = 3, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" })))["id"]!;
        Assert.Equal("Lycée", (string)(await Json(await client.GetAsync($"api/education_system?id={system}")))["name"]!);
        // A grade scale is created with its letter, maximum and value, and read back by id.
        var scale = (string)(await Json(await client.PostAsJsonAsync("api/grade_scale", new { name = "Good", alpha = "B", max = 16, value = 14 })))["id"]!;
        Assert.Equal("B", (string)(await Json(await client.GetAsync($"api/grade_scale?id={scale}")))["alpha"]!);
    }

    /// <summary>
    /// Returns the student id, not the account id; attendance records need the account id, which
    /// Account looks up.
    /// </summary>
    static async Task<string> NewStudent(School s, string groupId, string campaignId, string name)
    {
        // A candidate student with a fresh account e-mail.
        var id = (string)(await Json(await s.Client.PostAsJsonAsync("api/student", new
        {
            school_id = s.SchoolId, status = "Candidate", account = new { first_name = name, last_name = "S", email = $"{Guid.NewGuid():N}@student.invalid" },
        })))["id"]!;
        // Enrolling the student as accepted is what puts them in the group for the group figures.
        await Json(await s.Client.PostAsJsonAsync("api/enrollment", new { student_id = id, group_id = groupId, campaign_id = campaignId, status = "Accepted" }));
        return id;
    }

    [Fact]
    public async Task Attendance_figures_count_over_the_schedules()
    {
        var s = await NewSchool();
        var groupId = await NewGroup(s, await NewTrack(s, "Sciences"), "6e A", 1);
        var campaignId = await NewCampaign(s);
        var disciplineId = await NewDiscipline(s, groupId, "Maths", 3);
        // The lab name is made unique, and is_attendance_taken lets attendance be recorded on its
        // schedules.
        var labId = (string)(await Json(await s.Client.PostAsJsonAsync("api/activity", new { name = $"Lab {Guid.NewGuid():N}", school_id = s.SchoolId, is_attendance_taken = true })))["id"]!;
        // Takes the first staff member of this organization to teach the schedule and record
        // attendance.
        var staffId = (string)(await Lines(s.Client, $"api/staffs?organization_id={s.OrganizationId}")).First(e => (string)e["organization_id"]! == s.OrganizationId)["id"]!;
        // Two one-hour labs taught by the staff: Mondays 5 and 12 October.
        var scheduleId = (string)(await Json(await s.Client.PostAsJsonAsync("api/schedule", new
        {
            discipline_id = disciplineId, activity_id = labId, teacher_id = staffId,
            r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, start_on = "2026-10-05T00:00:00Z", ends_on = "2026-10-13T00:00:00Z", start_at = "2026-10-05T08:00:00Z", ends_at = "2026-10-05T09:00:00Z" },
        })))["id"]!;
        // Attendance is recorded against the student's account, so the account id is read from the
        // student record.
        async Task<string> Account(string id) => (await Json(await s.Client.GetAsync($"api/student?id={id}")))["account_id"]!.ToString();
        var kwameId = await NewStudent(s, groupId, campaignId, "Kwame");
        var (esiId, abenaId) = (await NewStudent(s, groupId, campaignId, "Esi"), await NewStudent(s, groupId, campaignId, "Abena"));
        var (kwame, esi, abena) = (await Account(kwameId), await Account(esiId), await Account(abenaId));
        // Four records: Kwame is absent at both labs, Esi is absent but excused at the first, and
        // Abena is present but 10 minutes late at the second.
        foreach (var (account, day, present, excused, late) in new[] { (kwame, 5, false, false, 0), (kwame, 12, false, false, 0), (esi, 5, false, true, 0), (abena, 12, true, false, 10) })
            await Json(await s.Client.PostAsJsonAsync("api/assiduity", new
            {
                account_id = account, schedule_id = scheduleId, staff_id = staffId, event_date = $"2026-10-{day:00}T00:00:00Z", is_present = present, is_excused = excused, tardiness = $"00:{late:00}:00",
            }));

        // Kwame's two absences (Esi's is excused) and Abena's late arrival over 3 students × 2 labs (the discipline's own filled-in schedules left out).
        var filter = $"group_id={groupId}&discipline_id={disciplineId}&schedule_id={scheduleId}&start_on=2026-10-01T00:00:00Z&ends_on=2026-10-31T00:00:00Z";
        // Only Kwame's two absences count; Esi's is excused.
        Assert.Equal("2", await s.Client.GetStringAsync($"api/assiduity/group_absents_count?{filter}"));
        // Abena's late arrival is the only one.
        Assert.Equal("1", await s.Client.GetStringAsync($"api/assiduity/group_tardiness_count?{filter}"));
        // 33 matches 2 of the 6 student-lab slots, with the fraction dropped.
        Assert.Equal("33", await s.Client.GetStringAsync($"api/assiduity/group_attendance_rate?{filter}"));
        // 16 matches 1 of the 6 slots, 16.7 with the fraction dropped.
        Assert.Equal("16", await s.Client.GetStringAsync($"api/assiduity/group_tardiness_rate?{filter}"));
        // The account id goes in the path; both of Kwame's absences fall in this discipline.
        Assert.Equal("2", await s.Client.GetStringAsync($"api/assiduity/discipline_absent_count/{kwame}?{filter}"));
        Assert.Equal("0.25", await s.Client.GetStringAsync($"api/assiduity/student_discipline_tardiness_rate?{filter}"));
        // The summary is asked by student id, not account id, and counts both of Kwame's absences
        // as unjustified.
        Assert.Equal(2, (int)(await Json(await s.Client.GetAsync($"api/assiduity/summary?student_id={kwameId}&start_on=2026-10-01T00:00:00Z&ends_on=2026-10-31T00:00:00Z")))["unjustified"]!);
        // Kwame's own rate in the discipline, asked through the desktop's SDK (007): both his labs missed.
        var options = new Settings().JsonSetting;
        // The base address ends in "api/", so the SDK's relative routes resolve under it, and the
        // principal's bearer header is reused.
        var assiduity = new AssiduityClient(new ResilientHttpClient(new HttpClient { BaseAddress = new Uri(server.BaseAddress, "api/"), DefaultRequestHeaders = { Authorization = s.Client.DefaultRequestHeaders.Authorization } }, options), options);
        // The filter is filled in by a callback on the SDK's query object.
        Assert.Equal(100, await assiduity.StudentDisciplineAttendanceRate(e => { e.StudentId = long.Parse(kwameId); e.DisciplineId = long.Parse(disciplineId); e.StartOn = DateTimeOffset.Parse("2026-10-01Z"); e.EndsOn = DateTimeOffset.Parse("2026-10-31Z"); }));
        // The desktop's cards and attendance tab, asked as 031 asks them: an owner and the dates, no group.
        void Dates(QueryFilter e) { e.StartOn = DateTimeOffset.Parse("2026-10-01Z"); e.EndsOn = DateTimeOffset.Parse("2026-10-31Z"); }
        // Each owner filter is a separate callback, and Dates is passed beside it as a second one.
        Action<QueryFilter> byStaff = e => e.StaffId = long.Parse(staffId), byKwame = e => e.StudentId = long.Parse(kwameId), byAbena = e => e.StudentId = long.Parse(abenaId);
        // The teacher's card: the discipline's own rates.
        Assert.Equal((33.0, 1, 16.0), (await assiduity.StaffAttendanceRate(byStaff, Dates), await assiduity.StaffTardinessCount(byStaff, Dates), await assiduity.StaffTardinessRate(byStaff, Dates)));
        // The student card: the student's own figures, over its 2 labs.
        Assert.Equal((2, 100d), (await assiduity.StudentAbsentsCount(byKwame, Dates), await assiduity.StudentAttendanceRate(byKwame, Dates)));
        // Abena has no absences and one late arrival, which is 1 of her 2 labs, or 50.
        Assert.Equal((0, 1, 50d), (await assiduity.StudentAbsentsCount(byAbena, Dates), await assiduity.StudentTardinessCount(byAbena, Dates), await assiduity.StudentTardinessRate(byAbena, Dates)));
        // Kwame's attendance tab: his two tickets.
        Assert.Equal([kwame, kwame], (await assiduity.Query(byKwame, Dates).ToListAsync()).Select(e => ((long)e.AccountId).ToString()));
        // The schedule still uses the activity.
        Assert.False((await s.Client.DeleteAsync($"api/activity?id={labId}")).IsSuccessStatusCode);
    }
}
