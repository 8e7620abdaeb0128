/*
 * Runs the communication routes (notifications, chats, messages, e-mail providers, password and
 * confirmation mail, staff invitations, SMS batches, feedback) against the shared server and
 * against a second server that this class starts, and drives the e-mail and SMS vendor classes
 * directly. The Gateways class fixture starts a local gateway process that records what it
 * receives and, on the first Owner() call, a second server whose e-mail settings point at it.
 * Tests read those records back over HTTP, and ones that rely on background jobs poll with
 * Eventually until their record appears. The vendor tests build their services with Services and
 * SmsSettings, each on its own container.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using galneTra.App.Sdk.Communication;
using galneTra.Communication.Mailer.Vendors;
using galneTra.Communication.SMS;
using galneTra.Communication.SMS.Vendors.Africa;
using galneTra.Communication.Standard.Settings;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Models.Communication;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// Notifications, chats, e-mail, SMS and feedback. The e-mail and SMS gateways are the stand-in server
/// (stubs/galneTra.StandIns), started once for this class with a server of its own pointed at them (Emailing:Infobip,
/// Sdk:Uri) in its own data folder, whose first account creates the first school and organization (the platform's owner); the SMS
/// vendors, which no route reaches, are built the way the server's CommunicationModule registers them.
/// </summary>
[Collection("server")]
public class CommunicationTests(ServerFixture server, CommunicationTests.Gateways gateways) : IClassFixture<CommunicationTests.Gateways>, IClassFixture<Portal>
{
    /// <summary>
    /// A number in the country listed by the SmsSettings profile, used wherever a test needs a
    /// phone that passes validation.
    /// </summary>
    const string Uganda = "+256 772 123456";

    /// <summary>
    /// Creates a fresh account on the given server and returns a client carrying its bearer token;
    /// the caller owns that client and disposes it.
    /// </summary>
    async Task<(HttpClient Client, string Email)> SignUp(Uri baseAddress, string name)
    {
        using var anonymous = new HttpClient { BaseAddress = baseAddress };
        // The Guid keeps each address unique, so repeated runs and parallel tests never sign up
        // the same e-mail twice.
        var email = $"{name}-{Guid.NewGuid():N}@example.org";
        var signup = await anonymous.PostAsJsonAsync("api/account/signup", new { email, password = "Passw0rd!x", firstName = "Comm", lastName = "Tester" });
        Assert.Equal(HttpStatusCode.OK, signup.StatusCode);
        var login = await anonymous.PostAsJsonAsync("api/account/login", new { email, password = "Passw0rd!x" });
        // The login answer is read for its token without a status check, so a failed login
        // surfaces here as a missing property.
        var token = (await login.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString();
        // The longer timeout leaves room for the owner's server, whose first requests can be slow
        // while it is still starting its background work.
        var client = new HttpClient { BaseAddress = baseAddress, Timeout = TimeSpan.FromSeconds(60) };
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return (client, email);
    }

    /// <summary>
    /// Signs up on the shared fixture server, not on the one Gateways starts, so these accounts
    /// have no e-mail vendor and no organization.
    /// </summary>
    async Task<HttpClient> SignedIn(string name) => (await SignUp(server.BaseAddress, name)).Client;

    /// <summary>The owner of this class's own server and the id of the organization it created.</summary>
    Task<(HttpClient Owner, long OrganizationId)> Owner() => gateways.Owner(server, this);

    /// <summary>
    /// Polls until done accepts the value or the deadline passes, and returns the last value either
    /// way, so the caller's assertion reports a timeout. read runs at least once, and a slow read
    /// can run past the deadline.
    /// </summary>
    static async Task<T> Eventually<T>(Func<Task<T>> read, Func<T, bool> done, int seconds = 30)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        // Reading once before the loop lets a value that is ready at once return without any
        // delay.
        var value = await read();
        while (!done(value) && DateTime.UtcNow < deadline)
        {
            await Task.Delay(250);
            value = await read();
        }
        return value;
    }

    [Fact]
    public async Task The_notification_routes_answer_for_the_signed_in_account()
    {
        // A new account has no notifications: an organization's operations reach its readers only once the listener
        // of the notification module has expanded them, after the organization's permissions are granted.
        using var client = await SignedIn("notified");
        // The route answers newline-separated JSON objects, so an account with no notifications
        // gets an empty body.
        Assert.Equal("", (await client.GetStringAsync("api/notifications")).Trim());
        Assert.Equal(0, await client.GetFromJsonAsync<int>("api/notification/count"));
        // With no notificationId the read route marks every notification read and still answers
        // Created, even when there is nothing to mark.
        Assert.Equal(HttpStatusCode.Created, (await client.GetAsync("api/notification/read")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/notification/by?operationId=1")).StatusCode);
        // The fixture's client sends no bearer token, so the same route must refuse it.
        Assert.Equal(HttpStatusCode.Unauthorized, (await server.Client.GetAsync("api/notifications")).StatusCode);
    }

    [Fact]
    public async Task A_notification_is_read_by_its_listed_id_and_then_all_are()
    {
        // The organization's owner is used because only accounts that read its operations get
        // notifications for them.
        var (owner, organizationId) = await Owner();
        // Operations saved before the notification listener starts reach no one, so providers are added until one is listed.
        async Task<List<JsonElement>> Listed() => (await owner.GetStringAsync("api/notifications")).Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(e => JsonDocument.Parse(e).RootElement).ToList();
        // The read delegate itself adds a provider and waits two seconds, so each poll saves one
        // more operation until the listener is running and lists them.
        var listed = await Eventually(async () =>
        {
            // The status is not checked here; a failed add just means another round of polling,
            // bounded by the 120-second deadline.
            await owner.PostAsJsonAsync("api/provider", new { name = "Noticed", provider = "SendGrid", login = "apikey", password = "p", organization_id = organizationId });
            await Task.Delay(2000);
            return await Listed();
        }, e => e.Count > 1, 120);
        // A notification counts as read only when read_on holds a string, so a missing or null
        // read_on is unread.
        bool IsRead(JsonElement e) => e.TryGetProperty("read_on", out var readOn) && readOn.ValueKind == JsonValueKind.String;
        // Ids come back as JSON strings, which is why they are read with GetString and passed in
        // the query as text.
        var id = listed[0].GetProperty("id").GetString();

        // Reading one id first needs at least two listed notifications, which is why the poll
        // waited for a count above one.
        Assert.Equal(HttpStatusCode.Created, (await owner.GetAsync($"api/notification/read?notificationId={id}")).StatusCode);
        listed = await Listed();
        Assert.True(IsRead(listed.Single(e => e.GetProperty("id").GetString() == id)));
        // A second notification must stay unread, proving the id-based read touched only its own
        // notification.
        Assert.Contains(listed, e => !IsRead(e));
        // Without an id, every remaining notification is marked read, which the next assertion
        // checks across the whole list.
        Assert.Equal(HttpStatusCode.Created, (await owner.GetAsync("api/notification/read")).StatusCode);
        Assert.All(await Listed(), e => Assert.True(IsRead(e)));
    }

    [Fact]
    public async Task A_message_posted_on_a_schedules_chat_is_read_back_by_the_chat_and_message_routes()
    {
        // The owner's organization and its school are needed because the campaign, section, track
        // and activity below all hang off them.
        var (owner, organizationId) = await Owner();
        // Posts a body, fails with the route, status and response text if the add is refused, and
        // returns the new id as a string.
        async Task<string> Add(string url, object body)
        {
            var added = await owner.PostAsJsonAsync(url, body);
            Assert.True(added.IsSuccessStatusCode, $"{url}: {(int)added.StatusCode} {await added.Content.ReadAsStringAsync()}");
            return (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString()!;
        }
        // A schedule is added only within a campaign of the organization.
        await Add("api/campaign", new { name = "Chat Campaign", organization_id = organizationId, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-08-31T00:00:00Z" });
        // Section and track are both required by the group, and the group by the discipline, so
        // these adds must run in this order.
        var section = await Add("api/section", new { name = "Chat Section", description = "d", organization_id = organizationId });
        var track = await Add("api/track", new { name = "Chat Track", school_id = gateways.SchoolId });
        var group = await Add("api/group", new { name = "Chat Group", section_id = section, track_id = track, level = 1, capacity = 30, description = "d" });
        var discipline = await Add("api/discipline", new { name = "Botany", sessions_per_week = 3, group_id = group, courses = new[] { new { name = "Botany", weight = 2, group_id = group } } });
        var activity = await Add("api/activity", new { name = "Lesson", school_id = gateways.SchoolId });
        // The schedule joins a discipline to an activity under a weekly rule; its id is the entity
        // the chat belongs to.
        var schedule = await Add("api/schedule", new { discipline_id = discipline, activity_id = activity, r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, start_on = "2026-12-14T00:00:00Z", ends_on = "2026-12-31T00:00:00Z", start_at = "2026-12-14T08:00:00Z", ends_at = "2026-12-14T10:00:00Z" } });
        // A chat is created through a membership naming its parent entity; the action value is
        // sent as the route expects it.
        var chat = await Add("api/chat", new { membership = new { entity = "Schedule", entity_id = schedule, action = "Add" } });

        await Add("api/message", new { chat_id = chat, text = "Bring your herbarium" });
        // Read back through the desktop's SDK clients (007), as its chat views and schedule view call them.
        var options = new Settings().JsonSetting;
        // The SDK client's base is the owner's address plus api/, so its relative routes resolve
        // under api/; the owner's bearer header is copied onto it.
        var sdk = new ResilientHttpClient(new HttpClient { BaseAddress = new Uri(owner.BaseAddress!, "api/"), DefaultRequestHeaders = { Authorization = owner.DefaultRequestHeaders.Authorization } }, options);
        var (chats, messages) = (new ChatClient(sdk, options), new MessageClient(sdk, options));
        // The string id is parsed and converted to the SDK's Id type, so the comparisons below
        // work on the same type the SDK returns.
        Id chatId = long.Parse(chat);
        Assert.Equal("Bring your herbarium", (await chats.Messages(chatId).SingleAsync())!.Text);
        // Query takes setup delegates: one filters by chat and one caps the page at 100, so the
        // single posted message must be the only result.
        Assert.Equal("Bring your herbarium", (await messages.Query(e => e.ChatId = chatId, e => e.Take = 100).SingleAsync())!.Text);
        Assert.Contains(await chats.Query().ToListAsync(), e => e!.Id == chatId);
        Assert.Equal(chatId, (await chats.ChatById(chatId)).Id);
        // OnSeen is only required to complete without throwing; no state it changes is read back.
        await chats.OnSeen(chatId);

        // A staff member set as the schedule's teacher reads the schedule, and so posts on its chat.
        var (teacher, email) = await SignUp(owner.BaseAddress!, "teacher");
        var staff = await Add("api/staff", new { organization_id = organizationId, account = new { email, first_name = "Comm", last_name = "Tester" } });
        // Only after the staff member is set as teacher does that account read the schedule, and
        // so gain the right to post on its chat.
        Assert.True((await owner.PutAsync($"api/schedule/teacher?scheduleId={schedule}&staffId={staff}", null)).IsSuccessStatusCode);
        Assert.Equal(HttpStatusCode.Created, (await teacher.PostAsJsonAsync("api/message", new { chat_id = chat, text = "Herbaria checked" })).StatusCode);

        // An account with no tie to the schedule must be refused both posting and reading, while
        // the teacher above is let in.
        using var outsider = (await SignUp(owner.BaseAddress!, "outsider")).Client;
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.PostAsJsonAsync("api/message", new { chat_id = chat, text = "Hi" })).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await outsider.GetAsync($"api/messages?chat_id={chat}")).StatusCode);
    }

    [Fact]
    public async Task Chats_need_a_parent_entity_and_messages_a_text()
    {
        using var client = await SignedIn("chat");
        // An empty membership names no entity, so the chat is refused before anything is saved.
        var chat = await client.PostAsJsonAsync("api/chat", new { membership = new { } });
        Assert.Equal(HttpStatusCode.BadRequest, chat.StatusCode);
        Assert.Contains("Entity is required", await chat.Content.ReadAsStringAsync());

        // A text of only whitespace is treated as empty and refused with its own message, even
        // without a chat id.
        var message = await client.PostAsJsonAsync("api/message", new { text = " " });
        Assert.Equal(HttpStatusCode.BadRequest, message.StatusCode);
        Assert.Contains("Message text cannot be empty", await message.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task An_organizations_email_providers_are_added_read_without_password_made_default_and_deleted()
    {
        var (client, organizationId) = await Owner();
        // Adds a SendGrid provider to the owner's organization with a known password and returns
        // its id, asserting Created.
        async Task<string> Add(string name)
        {
            var added = await client.PostAsJsonAsync("api/provider", new { name, provider = "SendGrid", login = "apikey", password = "secret", organization_id = organizationId });
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            return (await added.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString()!;
        }
        Task<JsonElement> Get(string id) => client.GetFromJsonAsync<JsonElement>($"api/provider?id={id}");
        // The provider's is_enabled flag is what marks it as the organization's default; a missing
        // flag counts as not default.
        bool IsDefault(JsonElement provider) => provider.TryGetProperty("is_enabled", out var enabled) && enabled.GetBoolean();

        string first = await Add("First"), second = await Add("Second");
        var read = await Get(first);
        // The stored password is never returned; reading gives back an empty string in its place.
        Assert.Equal("", read.GetProperty("password").GetString());
        // The server is derived from the provider name, so a SendGrid provider reads back with a
        // host built from that name.
        Assert.Equal("smtp.SendGrid.com", read.GetProperty("server").GetString());
        Assert.False(IsDefault(read));
        // A JSON Patch document with one replace operation on /name, sent with the JSON Patch
        // media type.
        var patch = new StringContent("[{\"op\":\"replace\",\"path\":\"/name\",\"value\":\"Renamed\"}]", System.Text.Encoding.UTF8, "application/json-patch+json");
        Assert.Equal(HttpStatusCode.OK, (await client.PatchAsync($"api/provider?id={first}", patch)).StatusCode);
        Assert.Equal("Renamed", (await Get(first)).GetProperty("name").GetString());

        // set_default is a GET; making the second default and then the first shows the flag moves,
        // leaving one default rather than two.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/provider/set_default?providerId={second}")).StatusCode);
        Assert.True(IsDefault(await Get(second)));
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/provider/set_default?providerId={first}")).StatusCode);
        Assert.True(IsDefault(await Get(first)));
        Assert.False(IsDefault(await Get(second)));

        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/provider?id={second}")).StatusCode);
        // Reading a deleted id answers NoContent rather than NotFound.
        Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync($"api/provider?id={second}")).StatusCode);
    }

    [Fact]
    public async Task A_forgotten_password_queues_the_reset_email_where_a_vendor_is_configured()
    {
        using var unconfigured = await SignedIn("unconfigured");
        // The shared server has no e-mail vendor configured, so it reports false while the owner's
        // server reports true.
        Assert.False(await unconfigured.GetFromJsonAsync<bool>("api/email/is_configured"));

        var (owner, _) = await Owner();
        var (client, email) = await SignUp(owner.BaseAddress!, "forgot");
        // Disposes the client at the end of the test; the discard-like name only holds it for
        // disposal.
        using var _ = client;
        Assert.True(await client.GetFromJsonAsync<bool>("api/email/is_configured"));
        var forgot = await client.PatchAsJsonAsync("api/account/forgot_password", new { email });
        Assert.Equal(HttpStatusCode.OK, forgot.StatusCode);
        // An address that has no account is answered NotFound, while the known one is accepted.
        var unknown = await client.PatchAsJsonAsync("api/account/forgot_password", new { email = "nobody-" + email });
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);

        // The job runner starts pulling half a minute after the server (JobsSetting.StartupWait in Development).
        // Sign-up also sends the confirmation e-mail: the reset one is told by its subject.
        bool Reset(JsonElement v) => v.GetProperty("to").GetString() == email && v.GetProperty("subject").GetString()!.Contains("Reset your password");
        // The 180-second poll covers the job runner's delayed start plus its first run; Reset
        // picks the mail by recipient and subject.
        var sent = await Eventually(() => gateways.Read("emails"), e => e.Any(Reset), 180);
        // Single also proves only one reset mail went to this address, and the gateway field shows
        // which vendor carried it.
        Assert.Equal("infobip", sent.Single(Reset).GetProperty("gateway").GetString());
    }

    [Fact]
    public async Task A_sign_up_is_emailed_a_confirmation_link_whose_token_holds_no_blanks()
    {
        var (owner, _) = await Owner();
        var (client, email) = await SignUp(owner.BaseAddress!, "confirm");
        using var _ = client;

        // The confirmation mail is picked by recipient and by the verify-email link in its HTML
        // body.
        bool Confirmation(JsonElement v) => v.GetProperty("to").GetString() == email && v.GetProperty("html").GetString()!.Contains("verify-email");
        var sent = await Eventually(() => gateways.Read("emails"), e => e.Any(Confirmation), 180);
        // The token must hold no percent sign, ampersand or quote before the confirmation
        // parameter, which may follow as a plain or HTML-encoded ampersand.
        Assert.Matches("verify-email\\?token=[^%&\"]+&(amp;)?confirmation=", sent.First(Confirmation).GetProperty("html").GetString());
    }

    [Fact]
    public async Task An_added_staff_member_is_emailed_an_invitation_listed_in_the_accounts_delivery_items()
    {
        var (owner, organizationId) = await Owner();
        var email = $"staff-{Guid.NewGuid():N}@example.org";
        // Adding staff with a new e-mail also creates the account whose id is read below.
        var staff = await owner.PostAsJsonAsync("api/staff", new { organization_id = organizationId, account = new { email, first_name = "Ema", last_name = "Staff" } });
        Assert.Equal(HttpStatusCode.Created, staff.StatusCode);
        var accountId = (await staff.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("account_id").GetString();

        var sent = await Eventually(() => gateways.Read("emails"), e => e.Any(v => v.GetProperty("to").GetString() == email), 180);
        // The invitation's subject names the organization created in StartServer, so it is told
        // from other mail to the same address.
        Assert.Contains("Comm School", sent.Single(e => e.GetProperty("to").GetString() == email).GetProperty("subject").GetString());
        var items = await owner.GetStringAsync($"api/delivery_items?account_id={accountId}");
        // The invitation is recorded for the account as a delivery item whose template is
        // PasswordReset.
        Assert.Contains("\"template\":\"PasswordReset\"", items);
    }

    [Fact]
    public async Task An_added_entity_is_pushed_to_the_accounts_that_read_it_over_the_notification_hub()
    {
        var (owner, organizationId) = await Owner();
        // The hub sits at events on the owner's server; the bearer token is passed through the
        // access token provider, because the hub connection does not take the client's headers.
        await using var hub = new HubConnectionBuilder().WithUrl(new Uri(owner.BaseAddress!, "events"),
            e => e.AccessTokenProvider = () => Task.FromResult(owner.DefaultRequestHeaders.Authorization!.Parameter)).Build();
        await hub.StartAsync();
        using var cancel = new CancellationTokenSource(TimeSpan.FromMinutes(3));
        // The stream and its enumerator share one three-minute token, which bounds how long the
        // loop below can wait.
        var events = hub.StreamAsync<JsonElement>("Events", cancel.Token).GetAsyncEnumerator(cancel.Token);
        // MoveNextAsync is started before any provider is added, so the first pushed event cannot
        // be missed between adds.
        var next = events.MoveNextAsync().AsTask();

        // The notification listener starts with the task queue, half a minute after the server; operations saved
        // before it listens reach no one, so providers are added until one is pushed.
        while (!next.IsCompleted)
        {
            // Each round saves one more operation; once the listener runs, one of them is pushed
            // and completes next.
            var added = await owner.PostAsJsonAsync("api/provider", new { name = "Pushed", provider = "SendGrid", login = "apikey", password = "p", organization_id = organizationId });
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            // Waits up to five seconds for an event before adding another provider.
            await Task.WhenAny(next, Task.Delay(5000));
        }
        // True means the stream produced an event rather than ending.
        Assert.True(await next);
        Assert.Equal("Add", events.Current.GetProperty("operation").GetProperty("action").GetString());
        // Negotiating the hub without a token is refused, so the hub needs a signed-in account.
        Assert.Equal(HttpStatusCode.Unauthorized, (await server.Client.PostAsync("events/negotiate", null)).StatusCode);
    }

    [Fact]
    public async Task An_sms_batch_to_staff_reaches_the_portal_with_the_portal_token_and_needs_a_recipient()
    {
        var (owner, organizationId) = await Owner();
        // A random seven-digit tail makes the phone unique, so the batch is found among those kept
        // from earlier runs.
        var phone = "+25677" + Random.Shared.Next(1000000, 9999999);
        var staff = await owner.PostAsJsonAsync("api/staff", new { organization_id = organizationId, account = new { email = $"sms-{Guid.NewGuid():N}@example.org", first_name = "Sam", last_name = "Staff", address = new { phone } } });
        Assert.Equal(HttpStatusCode.Created, staff.StatusCode);
        var staffId = (await staff.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetString();

        var batch = await owner.PostAsJsonAsync("api/delivery_batch", new { staffs = new[] { staffId }, sms_details = new { body = "Meeting at 5" } });
        Assert.Equal(HttpStatusCode.Created, batch.StatusCode);
        // Of all batches recorded on the Portal fixture, the last one with an item for this phone
        // is taken, so earlier batches do not match.
        var kept = (await Portal.Read("delivery_batches")).Select(e => e.GetProperty("body")).Last(e => e.GetProperty("items").EnumerateArray().Any(v => v.GetProperty("sms_details").GetProperty("phone_number").GetString() == phone));
        Assert.Equal("Meeting at 5", kept.GetProperty("sms_details").GetProperty("body").GetString());
        // The report route must list a delivered entry once the batch has been sent.
        Assert.Contains("\"delivered\"", await owner.GetStringAsync("api/delivery_batch/report"));

        // A student id that resolves to no one leaves the batch without recipients, which is
        // refused.
        var nobody = await owner.PostAsJsonAsync("api/delivery_batch", new { students = new[] { "999999" }, sms_details = new { body = "Nobody" } });
        Assert.Equal(HttpStatusCode.BadRequest, nobody.StatusCode);
    }

    [Fact]
    public async Task Feedback_is_accepted_anonymously()
    {
        // The fixture's client has no token, so a Created answer shows feedback needs no sign-in.
        var sent = await server.Client.PostAsJsonAsync("api/feed_back", new { general_satisfaction = "Good", problems = "None", email = "visitor@example.org" });
        Assert.Equal(HttpStatusCode.Created, sent.StatusCode);
    }

    [Fact]
    public async Task The_infobip_and_azure_email_vendors_deliver_to_their_gateways()
    {
        // The Azure setting carries the gateway address in Key and a Base64 secret, so both
        // vendors are aimed at the local gateway process.
        var emailing = new EmailingSetting
        {
            Infobip = new InfobipSetting { Uri = gateways.At("infobip"), Secret = "infobip-key" },
            AzureCommunication = new AzureCommunicationSetting { Key = gateways.At("azure").AbsoluteUri, Secret = Convert.ToBase64String("azure-key"u8.ToArray()) },
        };
        using var services = Services(emailing);
        var factory = services.GetRequiredService<Factory>();
        Address from = new() { Name = "School", Email = "school@example.org" }, to = new() { Name = "Ann", Email = $"ann-{Guid.NewGuid():N}@example.org" };

        // Both sends go to the same unique recipient, so only these two records match the filter
        // below.
        Assert.True((await new InfobipVendor(emailing, factory).SendAsync("Infobip subject", "<p>Infobip</p>", from, to)).IsOk());
        Assert.True((await new AzureCommunicationVendor(emailing, factory).SendAsync("Azure subject", "<p>Azure</p>", from, to)).IsOk());

        var kept = (await gateways.Read("emails")).Where(e => e.GetProperty("to").GetString() == to.Email).ToList();
        // The records are compared in order, so the gateway must keep them in the order the
        // vendors sent them.
        Assert.Equal(["infobip", "azure"], kept.Select(e => e.GetProperty("gateway").GetString()));
        Assert.Equal(["Infobip subject", "Azure subject"], kept.Select(e => e.GetProperty("subject").GetString()));

        // A gateway that refuses the key comes back as a failed result, not an exception.
        emailing.Infobip.Secret = " ";
        // A blank key makes the gateway refuse the call, and the vendor hands back a failure
        // result instead of throwing.
        Assert.True((await new InfobipVendor(emailing, factory).SendAsync("s", "b", from, to)).IsFailure());
    }

    [Fact]
    public async Task Each_sms_vendor_sends_through_its_gateway()
    {
        var number = "+25677" + Random.Shared.Next(1000000, 9999999);
        // One SmsSetting instance is registered as a singleton, so changing its profile below
        // changes what every vendor reads.
        var sms = SmsSettings();
        using var services = Services(new EmailingSetting(), sms);
        // Each entry builds its vendor from the container and sends the same number; Twilio is
        // given null where the others get an empty string.
        var vendors = new Dictionary<SmsProvider, Func<Task<ActionDelivery>>>
        {
            [SmsProvider.InfoBip] = () => services.GetRequiredService<InfobipSmsVendor>().Send(number, "", "Infobip text", default),
            [SmsProvider.KingSmsPro] = () => services.GetRequiredService<KingSmsProVendor>().Send(number, "", "King text", default),
            [SmsProvider.Mtn] = () => services.GetRequiredService<MtnSmsVendor>().Send(number, "", "Mtn text", default),
            [SmsProvider.Twilio] = () => services.GetRequiredService<TwilioSmsVendor>().Send(number, null, "Twilio text", default),
        };
        foreach (var (vendor, send) in vendors)
        {
            // Switching the only profile's vendor before each send points the shared settings at
            // the vendor being tested.
            sms.Profiles[0].Vendor = vendor;
            var delivery = await send();
            // Any state but Failed passes, since a vendor may report a queued rather than a
            // delivered message; the error detail goes in the failure text.
            Assert.True(delivery.State != ActionState.Failed, $"{vendor}: {delivery.Error?.Detail}");
            // The MTN gateway's OK answer is a delivered message.
            if (vendor == SmsProvider.Mtn) Assert.Equal(ActionState.Delivered, delivery.State);
        }

        // number[4..] drops the leading plus and country code, so a gateway that stores the number
        // with or without that prefix still matches.
        var kept = (await gateways.Read("sms")).Where(e => e.GetProperty("to").GetString()!.EndsWith(number[4..])).ToList();
        // The four records must appear in send order and each must carry the gateway that received
        // it.
        Assert.Equal(["infobip", "kingsmspro", "mtn", "twilio"], kept.Select(e => e.GetProperty("gateway").GetString()));
        Assert.Equal(["Infobip text", "King text", "Mtn text", "Twilio text"], kept.Select(e => e.GetProperty("body").GetString()));
    }

    [Fact]
    public async Task An_sms_is_refused_unless_its_number_is_valid_its_country_in_a_profile_and_its_text_one_part()
    {
        using var services = Services(new EmailingSetting(), SmsSettings());
        var sms = services.GetRequiredService<SmsService>();
        // Builds a delivery item holding only SMS details, which is all Validate reads in these
        // cases.
        DeliveryItem Item(string phone, string body) => new() { SmsDetails = new SmsDeliveryDetails { PhoneNumber = phone, Body = body } };

        var valid = Item(Uganda, "Hello");
        // A valid number passes, and Validate also writes the detected country onto the item.
        Assert.True((await sms.Validate(valid, default)).IsOk());
        Assert.Equal(Country.UGA, valid.SmsDetails.Country);

        // Five digits with no plus give no country, so the number is refused.
        Assert.True((await sms.Validate(Item("12345", "Hello"), default)).IsFailure());            // no country
        Assert.True((await sms.Validate(Item("+33 6 12 34 56 78", "Hello"), default)).IsFailure()); // France: in no profile
        // 161 plain characters overflow one part, and only single-part texts are accepted.
        Assert.True((await sms.Validate(Item(Uganda, new string('a', 161)), default)).IsFailure()); // two parts
        Assert.True((await sms.Validate(Item(Uganda, ""), default)).IsFailure());
        // 81 braces give a length of 162 and two parts, so each brace counts as two units of
        // length.
        Assert.Equal((162, 2), sms.CalculateLength(new string('{', 81)));
    }

    [Fact]
    public async Task A_kingsmspro_send_the_gateway_rejects_is_a_failed_delivery()
    {
        // A listener on a free port answers a single request with a rejected status, letting the
        // vendor's handling of that answer be checked.
        var port = ServerFixture.FreePort();
        using var gateway = new HttpListener { Prefixes = { $"http://127.0.0.1:{port}/" } };
        gateway.Start();
        var answer = Task.Run(async () =>
        {
            var context = await gateway.GetContextAsync();
            context.Response.ContentType = "application/json";
            // The body carries status REJ, which the vendor must turn into a failed delivery.
            await context.Response.OutputStream.WriteAsync("""{"messageId":1,"sms_count":1,"amount":0,"status":"REJ"}"""u8.ToArray());
            context.Response.Close();
        });
        var sms = SmsSettings();
        // Only the KingSmsPro address is moved to the local listener; the other vendors stay
        // pointed at the gateway process.
        sms.KingSmsPro = new KingSmsProSetting { Uri = new Uri($"http://127.0.0.1:{port}/kingsmspro") };
        using var services = Services(new EmailingSetting(), sms);

        var delivery = await services.GetRequiredService<KingSmsProVendor>().Send(Uganda, "", "Rejected text", default);
        // Awaiting the listener task makes sure the request was answered and surfaces any error
        // raised while answering.
        await answer;
        Assert.Equal(ActionState.Failed, delivery.State);
    }

    [Fact]
    public async Task An_sms_to_a_country_only_a_disabled_profile_serves_is_refused()
    {
        var sms = SmsSettings();
        // With no secret the only profile is disabled, so Uganda is served by no enabled profile
        // and validation fails.
        sms.Profiles[0].Secret = ""; // no secret: the profile is disabled
        using var services = Services(new EmailingSetting(), sms);
        var item = new DeliveryItem { SmsDetails = new SmsDeliveryDetails { PhoneNumber = Uganda, Body = "Hello" } };
        Assert.True((await services.GetRequiredService<SmsService>().Validate(item, default)).IsFailure());
    }

    /// <summary>
    /// Each call returns a new instance, so tests that change its profile do not affect each other;
    /// the single profile sends for Uganda only.
    /// </summary>
    SmsSetting SmsSettings() => new()
    {
        InfoBip = new InfobipSetting { Uri = gateways.At("infobip") },
        KingSmsPro = new KingSmsProSetting { Uri = gateways.At("kingsmspro") },
        Mtn = new MtnSetting { Uri = gateways.At("mtn"), Aauth2Uri = gateways.At("mtn/oauth2/token") },
        Twilio = new TwillioSetting { Uri = gateways.At("twilio") },
        Profiles = [new SmsSetting.SmsProfileSetting { Vendor = SmsProvider.InfoBip, From = "+256700000000", Key = "AC-key", Secret = "secret", Countries = [Country.UGA] }],
    };

    /// <summary>The services the vendors take, as the server registers them (CommunicationModule, settings, HTTP).</summary>
    static ServiceProvider Services(EmailingSetting emailing, SmsSetting? sms = null)
    {
        // Logging and a memory cache are registered alongside the settings the vendors take.
        var services = new ServiceCollection().AddLogging().AddMemoryCache();
        // The same settings objects are registered as singletons and read through ISetting, so
        // changes a test makes after building still reach the vendors.
        services.AddSingleton(emailing).AddSingleton(sms ?? new SmsSetting()).AddSingleton(new BusinessSetting())
            .AddSingleton(typeof(ISetting<>), typeof(SettingOf<>))
            .AddTransient(e => new Factory(e))
            .AddTransient(_ => new ResilientHttpClient(new HttpClient(), new Settings().JsonSetting))
            .AddTransient<SmsService>().AddTransient<InfobipSmsVendor>().AddTransient<KingSmsProVendor>()
            .AddTransient<MtnSmsVendor>().AddTransient<TwilioSmsVendor>();
        // The caller disposes the provider, which also disposes the transient services it created.
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Resolves T from the container on every read of Value, so ISetting&lt;T&gt; always gives the
    /// registered singleton in its current state.
    /// </summary>
    sealed class SettingOf<T>(IServiceProvider services) : ISetting<T> where T : class
    {
        public T Value => services.GetRequiredService<T>();
    }

    /// <summary>The stand-in gateways (stubs/galneTra.StandIns), started from their built dll on a free port, and a server of
    /// this class's own pointed at them.</summary>
    public sealed class Gateways : IAsyncLifetime
    {
        /// <summary>
        /// _server stays null until the first Owner call; _process is the gateway process started
        /// in InitializeAsync.
        /// </summary>
        Process _process = null!, _server;
        /// <summary>
        /// The cached startup task, shared by every test that asks for the owner.
        /// </summary>
        Task<(HttpClient, long)> _owner;
        readonly HttpClient _client = new();
        /// <summary>
        /// A new temporary folder per fixture gives the owner's server an empty data store, so its
        /// first sign-up becomes the owner.
        /// </summary>
        readonly string _data = Directory.CreateTempSubdirectory("galneTra-comm").FullName;
        public Uri BaseAddress { get; private set; } = null!;
        /// <summary>The school whose organization is the owner's (the root).</summary>
        public string SchoolId { get; private set; } = null!;

        /// <summary>
        /// Resolves a path against the gateway's address; BaseAddress ends in a slash, so the path
        /// is appended rather than replacing the last segment.
        /// </summary>
        public Uri At(string path) => new(BaseAddress, path);

        /// <summary>
        /// Reads what the gateway recorded for the given kind, such as emails or sms, and gives an
        /// empty list when the body is null.
        /// </summary>
        public async Task<List<JsonElement>> Read(string kind) => await _client.GetFromJsonAsync<List<JsonElement>>(At($"stand-in/{kind}")) ?? [];

        public Task<(HttpClient, long)> Owner(ServerFixture fixture, CommunicationTests tests)
        {
            // The lock lets only the first caller start the server; later callers get the same
            // task, including a faulted one if startup failed.
            lock (this) return _owner ??= StartServer(fixture, tests);
        }

        async Task<(HttpClient, long)> StartServer(ServerFixture fixture, CommunicationTests tests)
        {
            var url = new Uri($"http://127.0.0.1:{ServerFixture.FreePort()}/");
            // The data folder variables cover the locations each platform uses, and the Emailing
            // variables aim the server's e-mail at the gateway process.
            _server = fixture.Start(url, variables: new Dictionary<string, string>
            {
                ["XDG_DATA_HOME"] = _data, ["HOME"] = _data, ["LOCALAPPDATA"] = _data,
                ["ASPNETCORE_Emailing__Infobip__Uri"] = At("infobip").AbsoluteUri, ["ASPNETCORE_Emailing__Infobip__Secret"] = "infobip-key",
                ["ASPNETCORE_Emailing__From"] = "school@example.org", ["ASPNETCORE_Sdk__Token"] = "portal-token",
            });
            // Connection errors count as not ready, and polling stops early if the server process
            // exits, so a crashed server fails quickly.
            var ready = await Eventually(async () =>
            {
                try { return (await _client.GetAsync(new Uri(url, "api/ready"))).StatusCode; }
                catch (HttpRequestException) { return HttpStatusCode.ServiceUnavailable; }
            }, e => e == HttpStatusCode.OK || _server.HasExited, 180);
            Assert.Equal(HttpStatusCode.OK, ready);

            // The first account on the empty data store creates the school and its organization
            // below.
            var (owner, _) = await tests.SignUp(url, "owner");
            var school = await owner.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = "Comm School", description = "d" } });
            Assert.Equal(HttpStatusCode.Created, school.StatusCode);
            var created = await school.Content.ReadFromJsonAsync<JsonElement>();
            // SchoolId is set only here, so tests read it only after awaiting Owner.
            SchoolId = created.GetProperty("id").GetString()!;
            // The organization id is sent as a JSON string and parsed into the long the tests pass
            // back as organization_id.
            return (owner, long.Parse(created.GetProperty("organization_id").GetString()!));
        }

        public async Task InitializeAsync()
        {
            // The gateway listens on a free local port; vendor addresses are built from this base
            // with At.
            BaseAddress = new Uri($"http://127.0.0.1:{ServerFixture.FreePort()}/");
            // The App's output folder is projects/galneTra.App/bin/Debug/net10.0, five folders under the root.
            var dll = Path.Combine(Path.GetDirectoryName(ServerFixture.AppDll)!, "..", "..", "..", "..", "..",
                "stubs", "galneTra.StandIns", "bin", "Debug", "net10.0", "galneTra.StandIns.dll");
            // Output and error are redirected and read asynchronously so the child process never
            // stalls on a full pipe.
            _process = Process.Start(new ProcessStartInfo("dotnet", [Path.GetFullPath(dll), "--urls", BaseAddress.ToString()])
            {
                RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            })!;
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Polls the gateway's sms listing for up to a minute, stopping early if the process
            // exits.
            var deadline = DateTime.UtcNow.AddMinutes(1);
            while (DateTime.UtcNow < deadline && !_process.HasExited)
            {
                try
                {
                    // Any successful answer means the gateway is listening and InitializeAsync can
                    // return.
                    if ((await _client.GetAsync(At("stand-in/sms"))).IsSuccessStatusCode) return;
                }
                catch (HttpRequestException) { }
                await Task.Delay(200);
            }
            // Reached on timeout or when the process exited, so no test runs without its gateway.
            throw new InvalidOperationException("The stand-in server did not start.");
        }

        public Task DisposeAsync()
        {
            // The filter skips a null _server, left so when no test called Owner, and any process
            // that has already exited.
            foreach (var process in new[] { _server, _process }.Where(e => e is { HasExited: false }))
            {
                // Killing the whole tree also stops child processes the dotnet host started, and
                // WaitForExit blocks until each is gone.
                process!.Kill(true);
                process.WaitForExit();
            }
            _client.Dispose();
            return Task.CompletedTask;
        }
    }
}
