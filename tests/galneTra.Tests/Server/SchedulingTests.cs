/*
 * These tests drive the scheduling, holiday, class and planning routes of a running server over
 * HTTP and check their status codes and the JSON they return. Each test builds its own data:
 * NewSchool signs in one shared owner on the class's own server and adds a school, its
 * organization, an activity and a campaign, and Group adds a track, a group and a discipline to
 * that school. Json fails the test on any non-success answer and parses the body, Id reads a
 * string property from it, and Events turns a newline-delimited stream into one element per line.
 * PostMonday and AddMonday build the weekly 08:00-10:00 rule that most tests schedule against.
 * Refusals are checked with fresh accounts that administer nothing.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>Schedules through the real server routes.</summary>
[Collection("server")]
public class SchedulingTests(ServerFixture server, OwnServer own) : IClassFixture<OwnServer>
{
    /// <summary>The first account of the class's own server: it adds the root organization and, with each school
    /// it adds, an organization it administers.</summary>
    private static HttpClient? _owner;

    /// <summary>
    /// The owner is signed in on the first call only and kept in a static field, so every test of
    /// the class adds its schools through that one account. Each call returns the owner, the new
    /// school and organization ids, and the activity id. The GUIDs in "N" format give each
    /// organization and activity a name no earlier test used.
    /// </summary>
    private async Task<(HttpClient Client, string SchoolId, string OrganizationId, string ActivityId)> NewSchool()
    {
        // The ??= signs in only while no owner exists yet, and the fresh GUID gives the address a
        // value the server has not seen.
        _owner ??= await own.Server.SignedInClient($"{Guid.NewGuid():N}@owner.invalid");
        var school = await Json(await _owner.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = $"Org {Guid.NewGuid():N}", description = "d" } }));
        // The school's answer carries both ids; the organization id is needed later for staff,
        // campaigns and holidays.
        var (schoolId, organizationId) = (Id(school), Id(school, "organization_id"));
        var activity = await Json(await _owner.PostAsJsonAsync("api/activity", new { name = $"Lecture {Guid.NewGuid():N}", school_id = schoolId }));
        // A schedule is added only within a campaign of the organization.
        await Json(await _owner.PostAsJsonAsync("api/campaign", new { name = "2026-2027", organization_id = organizationId, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-08-31T00:00:00Z" }));
        // The campaign's answer is checked by Json but not kept, because only its existence
        // matters to later schedule adds.
        return (_owner, schoolId, organizationId, Id(activity));
    }

    /// <summary>A group of a new track of the school, with a discipline that it studies.</summary>
    private static async Task<(string Group, string Discipline)> Group(HttpClient client, string schoolId, string name = "6e A")
    {
        // The track name embeds the group name, so a second group of the same school ("6e B") gets
        // a track of its own.
        var track = await Json(await client.PostAsJsonAsync("api/track", new
        {
            name = $"Sciences {name}", school_id = schoolId,
            education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" },
        }));
        // The group is added at level 1 with room for 30 in the new track, and only its id is
        // kept.
        var group = Id(await Json(await client.PostAsJsonAsync("api/group", new { name, level = 1, capacity = 30, track_id = Id(track) })));
        // The discipline has one course bound to the same group; its id is returned next to the
        // group's. The groups_teaching and disciplines_teaching lists later report the group name
        // given here as their description.
        return (group, Id(await Json(await client.PostAsJsonAsync("api/discipline", new { name = $"Maths {name}", sessions_per_week = 1, group_id = group, courses = new[] { new { name = "Maths", weight = 1, group_id = group } } }))));
    }

    /// <summary>
    /// Reads the body before asserting so that a failure message can show what the server answered.
    /// </summary>
    private static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{response.RequestMessage!.Method} {response.RequestMessage.RequestUri}: {(int)response.StatusCode} {text}");
        // An empty body yields a default JsonElement, and GetProperty throws on it, so Id may only
        // be used on answers that have a body.
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    /// <summary>
    /// Reads a string property, by default "id"; GetProperty throws KeyNotFoundException when the
    /// property is absent, which fails the test.
    /// </summary>
    private static string Id(JsonElement entry, string name = "id") => entry.GetProperty(name).GetString()!;

    /// <summary>A weekly Monday (or the days') 08:00-10:00 schedule of the activity and discipline from 5 October 2026 to the 20th (or the end).</summary>
    private static async Task<HttpResponseMessage> PostMonday(HttpClient client, string activityId, string disciplineId, string? roomId = null, string? teacherId = null, string[]? days = null, string end = "2026-10-20") =>
        await client.PostAsJsonAsync("api/schedule", new
        {
            activity_id = activityId, discipline_id = disciplineId, room_id = roomId, teacher_id = teacherId,
            r_rule = new { freq = "Weekly", by_day = days ?? ["Monday"], start_on = "2026-10-05T00:00:00Z", ends_on = $"{end}T00:00:00Z", start_at = "2026-10-05T08:00:00Z", ends_at = "2026-10-05T10:00:00Z" },
        });

    /// <summary>
    /// Sends the same request as PostMonday but requires success through Json and returns the new
    /// schedule's id.
    /// </summary>
    private static async Task<string> AddMonday(HttpClient client, string activityId, string disciplineId, string? roomId = null, string? teacherId = null, string[]? days = null, string end = "2026-10-20") =>
        Id(await Json(await PostMonday(client, activityId, disciplineId, roomId, teacherId, days, end)));

    /// <summary>The events a list route streams (one JSON object a line).</summary>
    private static async Task<List<JsonElement>> Events(HttpClient client, string url)
    {
        // Only 200 is accepted here, not any other 2xx status.
        var response = await client.GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var text = await response.Content.ReadAsStringAsync();
        // RemoveEmptyEntries drops the trailing newline, so an empty stream becomes an empty list,
        // which the Assert.Empty checks rely on.
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => JsonDocument.Parse(l).RootElement).ToList();
    }

    /// <summary>
    /// Checks that a two-day weekly schedule expands to one event per lesson in every list, and
    /// that the single-event, teaching and taught routes read that schedule.
    /// </summary>
    [Fact]
    public async Task A_lecture_is_listed_once_per_lesson_with_its_day_teaching_and_groups()
    {
        // The owner and ids come from a fresh school, so the counts below see only this test's
        // schedule.
        var (client, schoolId, organizationId, activityId) = await NewSchool();
        var (group, discipline) = await Group(client, schoolId);
        var teacher = await AddStaff(client, organizationId);
        // Mondays and Wednesdays over four weeks: 8 lessons (the add once also stored weekly copies that repeated every day: 28).
        var id = await AddMonday(client, activityId, discipline, teacherId: teacher, days: ["Monday", "Wednesday"], end: "2026-10-31");
        // The 8 are Mondays 5, 12, 19 and 26 October and Wednesdays 7, 14, 21 and 28. The group's
        // list and the teacher's list are both asked over September to December and must each give
        // all 8.
        foreach (var list in new[] { $"by_group?group_id={group}", $"by_staff?staff_id={teacher}" })
            Assert.Equal(8, (await Events(client, $"api/schedule/{list}&start_on=2026-09-01&ends_on=2026-12-31")).Count);
        // 7 October 2026 is a Wednesday, so the group has exactly that one lesson on the day.
        Assert.Single(await Events(client, $"api/schedules?ownerId={group}&scheduleOwner=Group&scheduleDate=2026-10-07"));

        // One lesson's event is of the day asked (the day was once never read).
        Assert.StartsWith("2026-10-14", Id(await Json(await client.GetAsync($"api/schedule/event/{id}/2026-10-14T00:00:00Z")), "event_date"));
        // Teaching (once a NullReferenceException), groups and disciplines taught.
        Assert.Equal("16 hours", Assert.Single(await Events(client, $"api/schedule/teaching?staff_id={teacher}")).GetProperty("hours").GetString());
        // Both routes describe the one group, "6e A"; Trim allows for padding around the
        // description. The teaching total above is 8 lessons × 2 hours = "16 hours".
        foreach (var taught in new[] { "groups_teaching", "disciplines_teaching" })
            Assert.Equal("6e A", Assert.Single(await Events(client, $"api/schedule/{taught}?schedule_id={id}")).GetProperty("description").GetString()!.Trim());
    }

    /// <summary>
    /// Covers a schedule add with a discipline that does not exist, an add by an account that
    /// administers nothing, and a preview without a group.
    /// </summary>
    [Fact]
    public async Task Schedule_routes_refuse_without_grant_or_group()
    {
        // Only the activity and discipline of this school are needed; the group id itself is not
        // used.
        var (owner, schoolId, _, activityId) = await NewSchool();
        var (_, discipline) = await Group(owner, schoolId);
        // This account is signed in on the shared ServerFixture rather than on the class's own
        // server, and it is used only for the preview.
        var client = await server.SignedInClient("sched-refuse@tests.invalid");

        // The add runs its checks, then the write check: no schedule without a discipline of a group, none for a stranger.
        Assert.Equal(HttpStatusCode.BadRequest, (await PostMonday(owner, activityId, "0")).StatusCode);
        // The stranger posts a valid schedule for a real discipline, so the 403 comes from the
        // write check and not from validation.
        Assert.Equal(HttpStatusCode.Forbidden, (await PostMonday(await own.Server.SignedInClient($"{Guid.NewGuid():N}@stranger.invalid"), activityId, discipline)).StatusCode);
        // A preview needs the group it plans for.
        Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/schedule/preview", new { })).StatusCode);
    }

    /// <summary>A staff member of the organization; returns its id.</summary>
    private static async Task<string> AddStaff(HttpClient client, string organizationId) => Id(await Json(await client.PostAsJsonAsync("api/staff", new
    {
        organization_id = organizationId, account = new { email = $"{Guid.NewGuid():N}@staff.invalid", user_name = $"{Guid.NewGuid():N}@staff.invalid", first_name = "Tea", last_name = "Cher" },
    })));

    /// <summary>
    /// Adds a holiday span to the organization and lists it through the school; a stranger may
    /// neither add nor read it.
    /// </summary>
    [Fact]
    public async Task Holidays_are_added_to_the_organization_and_listed_for_its_school()
    {
        var (client, schoolId, organizationId, _) = await NewSchool();
        // The span is a daily rule from 20 December 2026 to 3 January 2027.
        var holiday = new { name = "Christmas", description = "d", organization_id = organizationId, r_rule = new { freq = "Daily", start_on = "2026-12-20T00:00:00Z", ends_on = "2027-01-03T00:00:00Z" } };
        // The add's answer is only checked for success.
        await Json(await client.PostAsJsonAsync("api/date_span", holiday));

        // Without a window the school's list holds exactly this one span.
        Assert.Equal("Christmas", Assert.Single(await Events(client, $"api/date_spans?school_id={schoolId}")).GetProperty("name").GetString());
        // A February to March 2027 window starts after the span ends on 3 January, so nothing is
        // listed.
        Assert.Empty(await Events(client, $"api/date_spans?school_id={schoolId}&start_on=2027-02-01&ends_on=2027-03-01"));
        // Holidays are the organization's: another account neither adds nor reads them.
        var stranger = await own.Server.SignedInClient($"{Guid.NewGuid():N}@stranger.invalid");
        // The same holiday form is refused with 403 when a stranger posts it.
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PostAsJsonAsync("api/date_span", holiday)).StatusCode);
        // Reading the school's spans is refused to the stranger as well.
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.GetAsync($"api/date_spans?school_id={schoolId}")).StatusCode);
    }

    /// <summary>
    /// Sets the teacher, supervisors and graders from the organization's staff, checks a lesson
    /// that takes attendance, asks whether the teacher is available, and checks that changes by a
    /// stranger are refused.
    /// </summary>
    [Fact]
    public async Task A_schedule_takes_its_teacher_supervisors_and_graders_from_its_organization()
    {
        var (client, schoolId, organizationId, activityId) = await NewSchool();
        // This schedule has neither room nor teacher, so the teacher is set only through the PUT
        // below.
        var id = await AddMonday(client, activityId, (await Group(client, schoolId)).Discipline);
        // There are two staff members: one becomes the teacher, the other the supervisor and
        // grader.
        var (teacher, other) = (await AddStaff(client, organizationId), await AddStaff(client, organizationId));

        // The PUT has no body; the schedule and staff ids travel in the query string.
        await Json(await client.PutAsync($"api/schedule/teacher?scheduleId={id}&staffId={teacher}", null));
        // Reading the schedule back shows the teacher_id just set.
        Assert.Equal(teacher, Id(await Json(await client.GetAsync($"api/schedule?id={id}")), "teacher_id"));
        // Both roles go through the same cycle of add, list one, remove and list none.
        foreach (var role in new[] { "supervisors", "graders" })
        {
            await Json(await client.PutAsync($"api/schedule/{role}?scheduleId={id}&ids={other}", null));
            // Each entry the role list streams has an id equal to the staff member's id.
            Assert.Equal(other, Id(Assert.Single(await Events(client, $"api/schedule/{role}?scheduleId={id}"))));
            await Json(await client.DeleteAsync($"api/schedule/{role}?scheduleId={id}&ids={other}"));
            // After the DELETE with the same ids, the role list is empty.
            Assert.Empty(await Events(client, $"api/schedule/{role}?scheduleId={id}"));
        }

        // A lesson that takes attendance keeps the supervisors the form names that are staff and leaves out an id that is none (once a 400).
        var lesson = Id(await Json(await client.PostAsJsonAsync("api/activity", new { name = $"Lesson {Guid.NewGuid():N}", school_id = schoolId, is_attendance_taken = true })));
        // The form names one real staff member and "ZZZZ", which is the id of no staff member. The
        // group "6e B" gives this lesson a new track and discipline of its own.
        var supervised = Id(await Json(await client.PostAsJsonAsync("api/schedule", new
        {
            activity_id = lesson, discipline_id = (await Group(client, schoolId, "6e B")).Discipline, supervisors = new[] { new { id = other }, new { id = "ZZZZ" } },
            r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, start_on = "2026-10-05T00:00:00Z", ends_on = "2026-10-20T00:00:00Z", start_at = "2026-10-05T08:00:00Z", ends_at = "2026-10-05T10:00:00Z" },
        })));
        // Only the real staff member is kept as supervisor.
        Assert.Equal(other, Id(Assert.Single(await Events(client, $"api/schedule/supervisors?scheduleId={supervised}"))));

        // Available staffs: the weekdays come in the body; a Monday is taken by the schedule.
        async Task<HttpStatusCode> Available(string day) => (await client.SendAsync(new HttpRequestMessage(HttpMethod.Get,
            $"api/schedule/available-staffs?staff_id={teacher}") { Content = JsonContent.Create(new[] { day }) })).StatusCode;
        // The teacher's schedule runs on Mondays, so asking for a Monday gets 400. An
        // HttpRequestMessage is built because GetAsync cannot carry a body.
        Assert.Equal(HttpStatusCode.BadRequest, await Available("Monday"));
        // The teacher has nothing on Tuesdays, so the answer is 200.
        Assert.Equal(HttpStatusCode.OK, await Available("Tuesday"));

        // Only the organization's administrators change the schedule.
        var stranger = await own.Server.SignedInClient($"{Guid.NewGuid():N}@stranger.invalid");
        // A new account on the own server administers nothing, so setting the teacher is refused.
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PutAsync($"api/schedule/teacher?scheduleId={id}&staffId={other}", null)).StatusCode);
        // Setting graders is refused to it as well.
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PutAsync($"api/schedule/graders?scheduleId={id}&ids={other}", null)).StatusCode);
        // Deleting the whole schedule is refused to it too.
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.DeleteAsync($"api/schedule?id={id}")).StatusCode);
    }

    /// <summary>
    /// Deletes one date of a series and then the whole series.
    /// </summary>
    [Fact]
    public async Task A_schedule_loses_one_date_or_all_of_them()
    {
        var (client, schoolId, _, activityId) = await NewSchool();
        // The Monday series runs from 5 October 2026 and ends on the 20th.
        var id = await AddMonday(client, activityId, (await Group(client, schoolId)).Discipline);
        async Task<string[]> Dates() => (await Events(client, $"api/schedule/by_staff?schedule_id={id}&start_on=2026-10-01&ends_on=2026-10-31"))
            .Select(e => e.GetProperty("event_date").GetString()![..10]).Order().ToArray();
        // The 26th falls after the series ends on the 20th, so only three Mondays are listed.
        // Dates cuts each event_date to its first 10 characters ("yyyy-MM-dd") and sorts them.
        Assert.Equal(["2026-10-05", "2026-10-12", "2026-10-19"], await Dates());

        // Deleting the 12th ends the series on the 5th; deleting without a date removes it.
        await Json(await client.DeleteAsync($"api/schedule?id={id}&date=2026-10-12"));
        // The 19th goes too, so only the 5th is left.
        Assert.Equal(["2026-10-05"], await Dates());
        await Json(await client.DeleteAsync($"api/schedule?id={id}"));
        // After a delete without a date the schedule itself is gone, and reading it gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/schedule?id={id}")).StatusCode);
    }

    /// <summary>A room R101 of the school; returns its id.</summary>
    private static async Task<string> AddRoom(HttpClient client, string schoolId) =>
        Id(await Json(await client.PostAsJsonAsync("api/room", new { name = "R101", capacity = 30, building = new { name = "Main", school_id = schoolId } })));

    /// <summary>
    /// Room, group and staff free checks against a Monday series whose room and teacher are set.
    /// </summary>
    [Fact]
    public async Task Free_checks_compare_dates_hours_and_the_staff()
    {
        var (client, schoolId, organizationId, activityId) = await NewSchool();
        var (group, discipline) = await Group(client, schoolId);
        var (teacher, principal, room) = (await AddStaff(client, organizationId), await AddStaff(client, organizationId), await AddRoom(client, schoolId));
        // This schedule takes the room and the teacher on Mondays from 08:00 to 10:00, 5 to 20
        // October 2026.
        await AddMonday(client, activityId, discipline, room, teacher);
        // Every check asks about Monday 12 October, a date of the series, unless it builds its own
        // URL.
        async Task<HttpStatusCode> Free(string check, string query) =>
            (await client.GetAsync($"api/schedule/is_{check}_free?weekDays=Monday&start_on=2026-10-12&ends_on=2026-10-12&{query}")).StatusCode;

        // Busy at 09:00 on a Monday of the series; free at 14:00, ten weeks before it starts and for a principal who teaches nothing.
        Assert.Equal(HttpStatusCode.BadRequest, await Free("room", $"room_id={room}&start_at=09:00&ends_at=10:00"));
        // 14:00-15:00 does not overlap 08:00-10:00, so the room is free.
        Assert.Equal(HttpStatusCode.OK, await Free("room", $"room_id={room}&start_at=14:00&ends_at=15:00"));
        // 27 July 2026 lies ten weeks before the series starts. This check gives no hours at all.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/schedule/is_room_free?weekDays=Monday&room_id={room}&start_on=2026-07-27&ends_on=2026-07-27")).StatusCode);
        // The group is free at 14:00 for the same reason the room is.
        Assert.Equal(HttpStatusCode.OK, await Free("group", $"group_id={group}&start_at=14:00&ends_at=15:00"));
        // The staff check takes no hours; the teacher has a lesson on 12 October, so the answer is
        // 400.
        Assert.Equal(HttpStatusCode.BadRequest, await Free("staff", $"staff_id={teacher}"));
        // The second staff member is in no schedule, so the answer is 200.
        Assert.Equal(HttpStatusCode.OK, await Free("staff", $"staff_id={principal}"));
    }

    /// <summary>
    /// A class added through its own route is previewed and then planned, and both use the same
    /// form with room, teacher and class constraints.
    /// </summary>
    [Fact]
    public async Task A_class_added_through_its_route_is_previewed_and_planned_with_constraints()
    {
        var (client, schoolId, organizationId, activityId) = await NewSchool();
        var (group, discipline) = await Group(client, schoolId);
        var (teacher, room) = (await AddStaff(client, organizationId), await AddRoom(client, schoolId));
        // The class asks for 4 hours in total, at most 2 a day, in 1-hour sessions.
        var @class = Id(await Json(await client.PostAsJsonAsync("api/class", new { group_id = group, discipline_id = discipline, activity_id = activityId, total_time = "04:00:00", max_daily = "02:00:00", session_duration = "01:00:00" })));
        // The group's class list holds exactly the class just added.
        Assert.Equal(@class, Id(Assert.Single(await Events(client, $"api/classes?group_id={group}"))));

        // Constraints name the class, the room with its activities and the teacher (once NotSupportedException).
        var form = new
        {
            group_id = group, start_on = "2026-10-12T00:00:00Z", ends_on = "2026-10-18T00:00:00Z", week_days = new[] { "Monday", "Tuesday" },
            rooms = new[] { new { id = room, items = new[] { activityId }, priority = 1 } }, teachers = new[] { new { id = teacher } }, classes = new[] { new { id = @class } },
        };
        // The preview is read raw, without Json, so its status is not checked here. Its lines are
        // counted to compare with the planned events.
        var preview = (await (await client.PostAsJsonAsync("api/schedule/preview", form)).Content.ReadAsStringAsync()).Split('\n', StringSplitOptions.RemoveEmptyEntries);
        // The preview must plan at least one session.
        Assert.NotEmpty(preview);
        // The plan uses the same form, so it should write what the preview showed.
        await Json(await client.PostAsJsonAsync("api/schedule/plan", form));
        // Planned events are read for the week of 12 to 18 October, which is the form's window.
        var planned = await Events(client, $"api/schedule/by_group?group_id={group}&start_on=2026-10-12&ends_on=2026-10-18");
        // There are as many stored events as preview lines.
        Assert.Equal(preview.Length, planned.Count);
        // Every planned event is taught by the one teacher the constraints named.
        Assert.All(planned, e => Assert.Equal(teacher, Id(e, "teacher_id")));
    }

    /// <summary>
    /// Generating for group A marks the room as a conflict only after group B holds that room at
    /// the same time, while A's teacher stays OK.
    /// </summary>
    [Fact]
    public async Task Generate_marks_a_room_another_group_holds_as_a_conflict()
    {
        var (client, schoolId, organizationId, activityId) = await NewSchool();
        var room = await AddRoom(client, schoolId);
        var (a, b) = (await Group(client, schoolId, "6e A"), await Group(client, schoolId, "6e B"));
        // Group A's Monday 08:00-10:00 series uses the room and a teacher.
        await AddMonday(client, activityId, a.Discipline, room, await AddStaff(client, organizationId));
        // The form covers A's week of 5 to 11 October, Mondays only, with empty constraint lists.
        var form = new
        {
            group_id = a.Group, start_on = "2026-10-05T00:00:00Z", ends_on = "2026-10-11T00:00:00Z", start_of_day = "08:00", end_of_day = "18:00",
            start_of_afternoon = "14:00", start_of_evening = "18:00", time_between_slots = "00:00", week_days = new[] { "Monday" }, rooms = Array.Empty<object>(), teachers = Array.Empty<object>(), classes = Array.Empty<object>(),
        };
        // Posts the generate request and returns the status of the room line and of the teacher
        // line.
        async Task<(string?, string?)> Statuses()
        {
            var response = await client.PostAsJsonAsync("api/schedule/generate", form);
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            var lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => JsonDocument.Parse(l).RootElement).ToList();
            // Picks the one line that has `has` and lacks `hasNot`, for example the room line
            // without a discipline. It returns that line's status, or "OK" when the line has none;
            // Single throws when zero lines or several lines match.
            string? Status(string has, string hasNot) =>
                lines.Single(e => e.TryGetProperty(has, out _) && !e.TryGetProperty(hasNot, out _)).TryGetProperty("status", out var status) ? status.GetString() : "OK";
            return (Status("room", "discipline"), Status("teacher", "room"));
        }

        // With only A's own series, neither the room nor the teacher is in conflict.
        Assert.Equal(("OK", "OK"), await Statuses());
        // Group B takes the same room on Mondays at the same time; A's teacher teaches nothing else (once a conflict all the same).
        await AddMonday(client, activityId, b.Discipline, room);
        // B's series on the same room and hours makes the room a conflict, while A's teacher still
        // reads OK.
        Assert.Equal(("Conflict", "OK"), await Statuses());
    }
}
