using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>Schedules through the real server routes (issue 9).</summary>
[Collection("server")]
public class SchedulingTests(ServerFixture server)
{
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
}
