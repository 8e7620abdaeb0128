using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>Schedules through the real server routes (issue 9).</summary>
[Collection("server")]
public class SchedulingTests(ServerFixture server, OwnServer own) : IClassFixture<OwnServer>
{
    /// <summary>The first account of the class's own server: it adds the root organization and, with each school
    /// it adds, an organization it administers.</summary>
    private static HttpClient? _owner;

    private async Task<(HttpClient Client, string SchoolId, string OrganizationId, string ActivityId)> NewSchool()
    {
        _owner ??= await own.Server.SignedInClient($"{Guid.NewGuid():N}@owner.invalid");
        var school = await Json(await _owner.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = $"Org {Guid.NewGuid():N}", description = "d" } }));
        var (schoolId, organizationId) = (Id(school), Id(school, "organization_id"));
        var activity = await Json(await _owner.PostAsJsonAsync("api/activity", new { name = $"Lecture {Guid.NewGuid():N}", school_id = schoolId }));
        return (_owner, schoolId, organizationId, Id(activity));
    }

    private static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{response.RequestMessage!.Method} {response.RequestMessage.RequestUri}: {(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    private static string Id(JsonElement entry, string name = "id") => entry.GetProperty(name).GetString()!;

    /// <summary>A weekly Monday 08:00-10:00 schedule of the activity from 5 October 2026 (to the 20th, or without end).</summary>
    private static async Task<string> AddMonday(HttpClient client, string activityId, string? disciplineId = null, string? roomId = null, bool ends = true) =>
        Id(await Json(await client.PostAsJsonAsync("api/schedule", new
        {
            activity_id = activityId, discipline_id = disciplineId, room_id = roomId,
            r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, start_on = "2026-10-05T00:00:00Z", ends_on = ends ? "2026-10-20T00:00:00Z" : null, start_at = "2026-10-05T08:00:00Z", ends_at = "2026-10-05T10:00:00Z" },
        })));

    /// <summary>A weekly Monday schedule from 6 to 21 January of the year, 08:00-10:00; returns its id.</summary>
    private static async Task<string> AddWeekly(HttpClient client, int year)
    {
        var response = await client.PostAsJsonAsync("api/schedule", new
        {
            r_rule = new
            {
                freq = "Weekly",
                by_day = new[] { "Monday" },
                start_on = $"{year}-01-06T00:00:00Z",
                ends_on = $"{year}-01-21T00:00:00Z",
                start_at = $"{year}-01-06T08:00:00Z",
                ends_at = $"{year}-01-06T10:00:00Z"
            }
        });
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString()!;
    }

    /// <summary>The events a list route streams (one JSON object a line).</summary>
    private static async Task<List<JsonElement>> Events(HttpClient client, string url)
    {
        var response = await client.GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var text = await response.Content.ReadAsStringAsync();
        return text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => JsonDocument.Parse(l).RootElement).ToList();
    }

    [Fact]
    public async Task Created_schedule_is_listed_once_per_occurrence_with_its_weekly_copies()
    {
        var client = await server.SignedInClient("sched-list@tests.invalid");
        var id = await AddWeekly(client, 2031);

        // The schedule filter (once compiled to WHERE 0) finds the schedule by its id, one event per Monday.
        var own = await Events(client, $"api/schedule/by_staff?schedule_id={id}&start_on=2031-01-01&ends_on=2031-01-31");
        Assert.Equal(["2031-01-06", "2031-01-13", "2031-01-20"],
            own.Select(e => e.GetProperty("event_date").GetString()![..10]).Order().ToArray());
        Assert.All(own, e => Assert.Equal(id, e.GetProperty("id").GetString()));

        // Add also stores one single copy per week, so the window holds the schedule and three copies.
        var all = await Events(client, "api/schedule/by_staff?start_on=2031-01-01&ends_on=2031-01-31");
        Assert.Equal(4, all.Select(e => e.GetProperty("id").GetString()).Distinct().Count());
    }

    [Fact]
    public async Task Teaching_lists_pass_over_a_schedule_without_discipline()
    {
        var client = await server.SignedInClient("sched-teaching@tests.invalid");
        var id = await AddWeekly(client, 2032);

        // Groups taught: a schedule with no discipline names no group (it once threw).
        Assert.Empty(await Events(client, $"api/schedule/groups_teaching?schedule_id={id}"));
        // Disciplines taught: the schedule's entry has no teacher and no group.
        var disciplines = await Events(client, $"api/schedule/disciplines_teaching?schedule_id={id}");
        Assert.Equal("", Assert.Single(disciplines).GetProperty("description").GetString());
    }

    [Fact]
    public async Task Schedule_routes_refuse_without_grant_or_group()
    {
        var client = await server.SignedInClient("sched-refuse@tests.invalid");
        var id = await AddWeekly(client, 2033);

        // The schedule belongs to no organization that grants this account the right to delete it.
        Assert.Equal(HttpStatusCode.Forbidden, (await client.DeleteAsync($"api/schedule?id={id}")).StatusCode);
        // A preview needs the group it plans for.
        Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsJsonAsync("api/schedule/preview", new { })).StatusCode);
    }

    /// <summary>A staff member of the organization; returns its id.</summary>
    private static async Task<string> AddStaff(HttpClient client, string organizationId) => Id(await Json(await client.PostAsJsonAsync("api/staff", new
    {
        organization_id = organizationId, account = new { email = $"{Guid.NewGuid():N}@staff.invalid", user_name = $"{Guid.NewGuid():N}@staff.invalid", first_name = "Tea", last_name = "Cher" },
    })));

    [Fact]
    public async Task Holidays_are_added_to_the_organization_and_listed_for_its_school()
    {
        var (client, schoolId, organizationId, _) = await NewSchool();
        var holiday = new { name = "Christmas", description = "d", organization_id = organizationId, r_rule = new { freq = "Daily", start_on = "2026-12-20T00:00:00Z", ends_on = "2027-01-03T00:00:00Z" } };
        await Json(await client.PostAsJsonAsync("api/date_span", holiday));

        Assert.Equal("Christmas", Assert.Single(await Events(client, $"api/date_spans?school_id={schoolId}")).GetProperty("name").GetString());
        Assert.Empty(await Events(client, $"api/date_spans?school_id={schoolId}&start_on=2027-02-01&ends_on=2027-03-01"));
        // Holidays are the organization's: another account neither adds nor reads them.
        var stranger = await own.Server.SignedInClient($"{Guid.NewGuid():N}@stranger.invalid");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PostAsJsonAsync("api/date_span", holiday)).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.GetAsync($"api/date_spans?school_id={schoolId}")).StatusCode);
    }

    [Fact]
    public async Task A_schedule_takes_its_teacher_supervisors_and_graders_from_its_organization()
    {
        var (client, _, organizationId, activityId) = await NewSchool();
        var id = await AddMonday(client, activityId);
        var (teacher, other) = (await AddStaff(client, organizationId), await AddStaff(client, organizationId));

        await Json(await client.PutAsync($"api/schedule/teacher?scheduleId={id}&staffId={teacher}", null));
        Assert.Equal(teacher, Id(await Json(await client.GetAsync($"api/schedule?id={id}")), "teacher_id"));
        foreach (var role in new[] { "supervisors", "graders" })
        {
            await Json(await client.PutAsync($"api/schedule/{role}?scheduleId={id}&ids={other}", null));
            Assert.Equal(other, Id(Assert.Single(await Events(client, $"api/schedule/{role}?scheduleId={id}"))));
            await Json(await client.DeleteAsync($"api/schedule/{role}?scheduleId={id}&ids={other}"));
            Assert.Empty(await Events(client, $"api/schedule/{role}?scheduleId={id}"));
        }

        // Available staffs: the weekdays come in the body; a Monday is taken by the schedule.
        async Task<HttpStatusCode> Available(string day) => (await client.SendAsync(new HttpRequestMessage(HttpMethod.Get,
            $"api/schedule/available-staffs?staff_id={teacher}") { Content = JsonContent.Create(new[] { day }) })).StatusCode;
        Assert.Equal(HttpStatusCode.BadRequest, await Available("Monday"));
        Assert.Equal(HttpStatusCode.OK, await Available("Tuesday"));

        // Only the organization's administrators change the schedule.
        var stranger = await own.Server.SignedInClient($"{Guid.NewGuid():N}@stranger.invalid");
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PutAsync($"api/schedule/teacher?scheduleId={id}&staffId={other}", null)).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.PutAsync($"api/schedule/graders?scheduleId={id}&ids={other}", null)).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await stranger.DeleteAsync($"api/schedule?id={id}")).StatusCode);
    }

    [Fact]
    public async Task A_schedule_loses_one_date_or_all_of_them()
    {
        var (client, _, _, activityId) = await NewSchool();
        var id = await AddMonday(client, activityId);
        async Task<string[]> Dates() => (await Events(client, $"api/schedule/by_staff?schedule_id={id}&start_on=2026-10-01&ends_on=2026-10-31"))
            .Select(e => e.GetProperty("event_date").GetString()![..10]).Order().ToArray();
        Assert.Equal(["2026-10-05", "2026-10-12", "2026-10-19"], await Dates());

        // Deleting the 12th ends the series on the 5th; deleting without a date removes it.
        await Json(await client.DeleteAsync($"api/schedule?id={id}&date=2026-10-12"));
        Assert.Equal(["2026-10-05"], await Dates());
        await Json(await client.DeleteAsync($"api/schedule?id={id}"));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/schedule?id={id}")).StatusCode);
    }

    [Fact]
    public async Task A_schedule_without_start_is_copied_weekly_from_today_to_its_end()
    {
        var (client, _, organizationId, activityId) = await NewSchool();
        var teacher = await AddStaff(client, organizationId);
        var (today, end) = (DateTime.UtcNow.Date, DateTime.UtcNow.Date.AddDays(15));
        // Without a start the copies once repeated until the request was dropped.
        await Json(await client.PostAsJsonAsync("api/schedule", new
        {
            activity_id = activityId, teacher_id = teacher,
            r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, ends_on = end, start_at = "2026-10-05T12:00:00Z", ends_at = "2026-10-05T13:00:00Z" },
        }));
        // The schedule and its copies of today, today + 7 and today + 14.
        var events = await Events(client, $"api/schedule/by_staff?staff_id={teacher}&start_on={today:yyyy-MM-dd}&ends_on={today.AddDays(30):yyyy-MM-dd}");
        Assert.Equal(4, events.Select(e => e.GetProperty("id").GetString()).Distinct().Count());
    }

    [Fact]
    public async Task Generate_marks_a_room_another_group_holds_as_a_conflict()
    {
        var (client, schoolId, _, activityId) = await NewSchool();
        var track = await Json(await client.PostAsJsonAsync("api/track", new
        {
            name = "Sciences", school_id = schoolId,
            education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" },
        }));
        var room = Id(await Json(await client.PostAsJsonAsync("api/room", new { name = "R1", capacity = 30, building = new { name = "Main", school_id = schoolId } })));
        async Task<(string Group, string Discipline)> Group(string name)
        {
            var group = Id(await Json(await client.PostAsJsonAsync("api/group", new { name, level = 1, capacity = 30, track_id = Id(track) })));
            return (group, Id(await Json(await client.PostAsJsonAsync("api/discipline", new { name = $"Maths {name}", sessions_per_week = 1, group_id = group, courses = new[] { new { name = "Maths", weight = 1, group_id = group } } }))));
        }
        var (a, b) = (await Group("6e A"), await Group("6e B"));
        await AddMonday(client, activityId, a.Discipline, room, ends: false);
        var form = new
        {
            group_id = a.Group, start_on = "2026-10-05T00:00:00Z", ends_on = "2026-10-11T00:00:00Z", start_of_day = "08:00", end_of_day = "18:00",
            start_of_afternoon = "14:00", start_of_evening = "18:00", time_between_slots = "00:00", week_days = new[] { "Monday" }, rooms = Array.Empty<object>(), teachers = Array.Empty<object>(), classes = Array.Empty<object>(),
        };
        async Task<string?> RoomStatus()
        {
            var response = await client.PostAsJsonAsync("api/schedule/generate", form);
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, text);
            var line = text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => JsonDocument.Parse(l).RootElement)
                .Single(e => e.TryGetProperty("room", out _) && !e.TryGetProperty("discipline", out _));
            return line.TryGetProperty("status", out var status) ? status.GetString() : "OK";
        }

        Assert.Equal("OK", await RoomStatus());
        // Group B takes the same room on Mondays at the same time.
        await AddMonday(client, activityId, b.Discipline, room, ends: false);
        Assert.Equal("Conflict", await RoomStatus());
    }
}
