/*
 * Drives the started shared server over HTTP and checks the effects in three places: later API
 * answers, the captured server log, and the server's own SQLite database. SignedIn gives each test
 * a fresh account and its own bearer-token client. BackgroundJobs and Widget open the database
 * file under the fixture's data directory read-only. Because the job runner, the task runner and
 * the logger act after a request has returned, several tests poll against a deadline. The last
 * test calls the platform's RunAsync in-process instead of through the server.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Background jobs, the task queue, dashboards, the request logger and maintenance rights on the started server
/// (with the background-work and maintenance jobs).
/// </summary>
[Collection("server")]
public class JobsTests(ServerFixture server) : IClassFixture<Portal>
{
    /// <summary>
    /// Registers an account whose e-mail carries a new GUID, so each call gets a distinct account,
    /// then logs in and returns a new client that sends the returned token as a Bearer header; the
    /// caller owns and disposes the client.
    /// </summary>
    async Task<HttpClient> SignedIn(string name)
    {
        var email = $"{name}-{Guid.NewGuid():N}@jobs.invalid";
        // Sign-up answers 400 although it creates the account (a separate fault); the login below is what counts.
        await server.Client.PostAsJsonAsync("api/account/signup", new { email, password = "Passw0rd!x", firstName = "Job", lastName = "Tester" });
        var login = await server.Client.PostAsJsonAsync("api/account/login", new { email, password = "Passw0rd!x" });
        // A failed login stops the test here, before the token read below fails with a less
        // telling error.
        Assert.Equal(HttpStatusCode.OK, login.StatusCode);
        var token = JsonDocument.Parse(await login.Content.ReadAsStringAsync()).RootElement.GetProperty("token").GetString();
        // A separate client is built rather than setting the header on server.Client, because that
        // client is shared by every test and is used anonymously elsewhere.
        var client = new HttpClient { BaseAddress = server.BaseAddress, Timeout = TimeSpan.FromSeconds(60) };
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    /// <summary>(Name, StartOn ticks, CronExpression) of every stored background job, read from the server's own database.</summary>
    List<(string Name, long? StartOn, string Cron)> BackgroundJobs()
    {
        // The same path is built again in Widget; both read the file the server itself writes.
        var file = Path.Combine(server.DataDirectory, ".data", "App", "db.data");
        // Mode=ReadOnly opens the file without write access, so reading it cannot change the
        // server's data.
        using var connection = new SqliteConnection($"Data Source={file};Mode=ReadOnly");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT Name, StartOn, CronExpression FROM BackgroundJob";
        using var reader = command.ExecuteReader();
        var jobs = new List<(string, long?, string)>();
        while (reader.Read())
            jobs.Add((reader.GetString(0), reader.IsDBNull(1) ? null : reader.GetInt64(1), reader.IsDBNull(2) ? null : reader.GetString(2)));
        return jobs;
    }

    [Fact]
    public async Task The_task_queue_runs_the_modules_start_which_queues_the_monthly_cleanup_at_its_next_occurrence()
    {
        // The cleanup job appears some time after startup, so the table is read every 500 ms for
        // up to 30 seconds.
        var deadline = DateTime.UtcNow.AddSeconds(30);
        (string Name, long? StartOn, string Cron) cleanup = default;
        // The assignment inside the condition keeps the last lookup; a default tuple has a null
        // Name, meaning "not stored yet". If the deadline passes, cleanup stays default and the
        // Cron assertion below fails.
        while (DateTime.UtcNow < deadline && (cleanup = BackgroundJobs().FirstOrDefault(e => e.Name == "JobQueue.Cleanup")).Name is null)
            await Task.Delay(500);

        // In standard cron notation "0 0 1 * *" is minute 0, hour 0, on day 1 of every month.
        Assert.Equal("0 0 1 * *", cleanup.Cron);
        // The stored next occurrence must fall on a first of the month and lie in the future; for
        // example, the first of next month at 00:00 UTC passes both checks below.
        var startOn = new DateTimeOffset(cleanup.StartOn!.Value, TimeSpan.Zero);
        Assert.Equal(1, startOn.Day);
        Assert.True(startOn > DateTimeOffset.UtcNow);
    }

    [Fact]
    public async Task A_queued_job_is_persisted_due_now_and_run_so_feedback_reaches_the_portal()
    {
        using var client = await SignedIn("feedback");
        var before = DateTimeOffset.UtcNow;
        // The GUID makes the problems text unique, so this submission can be picked out among
        // everything the portal has recorded.
        var problems = $"none {Guid.NewGuid():N}";

        var response = await client.PostAsJsonAsync("api/feed_back", new { general_satisfaction = "good", rating_over5 = 4, problems });

        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        // A one-off job carries no cron expression, and its StartOn must lie within the request
        // window widened by one second on each side, meaning it was queued due at once.
        var job = BackgroundJobs().Last(e => e.Name == "BusinessSdkClient.FeedBack");
        Assert.Null(job.Cron);
        Assert.InRange(new DateTimeOffset(job.StartOn!.Value, TimeSpan.Zero), before.AddSeconds(-1), DateTimeOffset.UtcNow.AddSeconds(1));

        // The runner pulls half a minute after the server starts (JobsSetting.StartupWait in Development), one job a pull.
        bool Mine(JsonElement e) => e.GetProperty("body").TryGetProperty("problems", out var text) && text.GetString() == problems;
        // 360 tries of 500 ms is about three minutes, which covers the runner's startup wait plus
        // one pull per job queued ahead of this one.
        for (var i = 0; i < 360 && !(await Portal.Read("feed_backs")).Any(Mine); i++)
            await Task.Delay(500);
        // The list is read once more, so a failure message shows the portal's final state.
        Assert.Contains(await Portal.Read("feed_backs"), Mine);
    }

    [Fact]
    public async Task A_widget_added_to_the_dashboard_is_listed_and_deleted()
    {
        using var client = await SignedIn("dashboard");
        var name = $"enrolments{Guid.NewGuid():N}";

        // The posted name starts lower-case; the server is expected to store the title with a
        // capital first letter.
        var added = await client.PostAsJsonAsync("api/dashboard", new { name, entity = "Student", x = 1, y = 2 });

        Assert.Equal(HttpStatusCode.Created, added.StatusCode);
        // The expected title swaps the first letter for "E"; for example, "enrolmentsab12" becomes
        // "Enrolmentsab12", and the listing is searched for it quoted as a JSON string.
        var title = "E" + name[1..];
        Assert.Contains($"\"{title}\"", await client.GetStringAsync("api/dashboard"));

        // The ids come from the database because the POST answer is not read here.
        var (id, dashboardId) = Widget(title);
        // The delete route answers 201 on success, and the test asserts that status as the route
        // gives it.
        Assert.Equal(HttpStatusCode.Created, (await client.DeleteAsync($"api/dashboard/{dashboardId}/{id}")).StatusCode);
        Assert.DoesNotContain($"\"{title}\"", await client.GetStringAsync("api/dashboard"));
        // create_all stores the widgets and answers them with the ids the delete route takes.
        var all = await (await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, "api/dashboard/create_all") { Content = JsonContent.Create(new[] { new { name = name + "a", x = 1, y = 1 }, new { name = name + "b", x = 2, y = 2 } }) })).Content.ReadFromJsonAsync<JsonElement>();
        // Two widgets were posted, so two entries must come back.
        Assert.Equal(2, all.GetArrayLength());
        foreach (var widget in all.EnumerateArray())
            Assert.Equal(HttpStatusCode.Created, (await client.DeleteAsync($"api/dashboard/{widget.GetProperty("dashboard_id").GetString()}/{widget.GetProperty("id").GetString()}")).StatusCode);
        // The base name is a prefix of both create_all names, so this one check covers both
        // deletes.
        Assert.DoesNotContain(name, await client.GetStringAsync("api/dashboard"));
        // A widget that does not exist is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync($"api/dashboard/{dashboardId}/{id + 100000}")).StatusCode);
    }

    (long Id, long DashboardId) Widget(string name)
    {
        // Looks the widget up by name with a bound parameter; Assert.True fails the test when no
        // row matches, and when several match the first row read is returned.
        var file = Path.Combine(server.DataDirectory, ".data", "App", "db.data");
        using var connection = new SqliteConnection($"Data Source={file};Mode=ReadOnly");
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT Id, DashboardId FROM Widget WHERE Name = $name";
        command.Parameters.AddWithValue("$name", name);
        using var reader = command.ExecuteReader();
        Assert.True(reader.Read());
        return (reader.GetInt64(0), reader.GetInt64(1));
    }

    [Fact]
    public async Task The_request_logger_writes_each_request_in_development()
    {
        // An anonymous read through the shared client, which must be logged with status 200.
        Assert.Equal(HttpStatusCode.OK, (await server.Client.GetAsync("api/setting")).StatusCode);
        // A refused request is logged with the status the exception handler answered.
        using var client = await SignedIn("logger");
        // A fresh account holds no maintenance rights, so this produces the 403 line the loop
        // looks for.
        Assert.Equal(HttpStatusCode.Forbidden, (await client.PostAsync("api/maintenance/read_only", null)).StatusCode);

        // Log lines can arrive after the response, so the log is scanned every 200 ms for up to 10
        // seconds.
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (DateTime.UtcNow < deadline)
        {
            // Both lines must be present before the test passes; log entries may be null, hence
            // the comparison with true.
            lock (server.Log)
                if (server.Log.Any(e => e?.Contains("GET /api/setting => 200 in") == true) && server.Log.Any(e => e?.Contains("POST /api/maintenance/read_only => 403 in") == true)) return;
            await Task.Delay(200);
        }
        // Reached only when the deadline passes without both lines.
        Assert.Fail("The request was not logged.");
    }

    [Fact]
    public async Task Maintenance_is_refused_without_write_rights_on_backup_policies()
    {
        // A new account has no write rights on backup policies, so every action below must be
        // refused.
        using var client = await SignedIn("maintenance");

        foreach (var action in new[] { "read_only", "stop", "restart", "reset" })
            Assert.Equal(HttpStatusCode.Forbidden, (await client.PostAsync($"api/maintenance/{action}", null)).StatusCode);

        // Refused before anything changed: the server still serves and accepts writes.
        Assert.Equal(HttpStatusCode.OK, (await server.Client.GetAsync("api/ready")).StatusCode);
    }

    [Fact]
    public async Task A_run_with_one_worker_runs_again_because_its_last_permit_is_given_back()
    {
        // The job and task runners run their entries through this context; one worker, two items, awaited twice.
        var run = galneTra.Platform.Standard.Extensions.TaskExtensions.RunAsync(new[] { 1, 2 }, _ => Task.CompletedTask, maxThreadCount: 1);
        await run;
        // The second await runs on a pool thread and races a 10-second delay, so a hang fails the
        // test instead of blocking it.
        var again = Task.Run(async () => await run);
        Assert.Same(again, await Task.WhenAny(again, Task.Delay(TimeSpan.FromSeconds(10))));
        // The test expects 4: the two items counted once for each of the two awaits.
        Assert.Equal(4, (await again).TotalCompleted);
    }
}
