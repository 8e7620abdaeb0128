/*
 * These tests run the desktop's SDK clients, registered through AddSdk and AddRealtime, against
 * the class's own started server. Client<T> builds a service provider on first use over a shared
 * HttpClient rooted at the server's api/ path. AsPrincipal signs up a single principal for the
 * whole class, with a semaphore around it, and puts its bearer token on that HttpClient, so SDK
 * calls made afterwards go out as that principal. NewSchool adds a school as the principal, and
 * Post reaches raw routes the tests need and returns the new id. Besides add-and-read-back checks,
 * the tests cover a host built from the desktop's registrations, file upload with notifications,
 * report generation and realtime pushes.
 */
using System.Net.Http.Headers;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;
using Microsoft.AspNetCore.JsonPatch;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using System.Net.Http.Json;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Shared;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using galneTra.App.Network;
using galneTra.App.Network.Discovery;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Constructs.Types;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// The desktop's HTTP client SDK (007) against the started server, joined as AddSdk joins it. The first account on
/// a server adds its root organization and later schools go under it, so this class has a server of its own and one
/// principal (signed up through the SDK) adds every school.
/// </summary>
[Collection("server")]
public class SdkTests(OwnServer own) : IClassFixture<OwnServer>
{
    /// <summary>
    /// This HttpClient is an instance field, so each test object has its own; the Authorization
    /// header set on it is sent by the ResilientHttpClient that wraps it.
    /// </summary>
    readonly HttpClient _http = new() { BaseAddress = new Uri(own.Server.BaseAddress, "api/") };

    /// <summary>
    /// Admits one caller at a time, so two concurrent callers cannot both sign up a principal.
    /// </summary>
    static readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// The field is static, so every instance shares one principal. The realtime token factory
    /// reads it when it connects.
    /// </summary>
    static string? _principalToken;

    /// <summary>
    /// This is null until the first Client&lt;T&gt; call.
    /// </summary>
    ServiceProvider? _services;

    /// <summary>Clients are resolved when first used, as the desktop resolves them: often after earlier requests.</summary>
    T Client<T>() where T : notnull
    {
        // The provider is built once per instance, so later calls get services from the same
        // provider.
        if (_services is null)
        {
            var services = new ServiceCollection();
            // The JSON options from Settings are registered so that the ResilientHttpClient
            // factory below can resolve them.
            services.AddSingleton(new Settings().JsonSetting);
            // The SDK's HTTP client wraps this instance's _http, so headers set later still apply.
            services.AddSingleton(provider => new ResilientHttpClient(_http, provider.GetRequiredService<System.Text.Json.JsonSerializerOptions>()));
            services.AddLogging();
            // The token factory is read when the realtime connection needs it and falls back to ""
            // before any sign-in.
            _services = services.AddSdk().AddRealtime(() => new Uri(own.Server.BaseAddress, "events"), () => _principalToken ?? "").BuildServiceProvider();
        }
        // GetRequiredService throws when T is not registered, which fails the test.
        return _services.GetRequiredService<T>();
    }

    /// <summary>
    /// Signs up a fresh account with a unique address and returns the token its login answers with.
    /// </summary>
    async Task<string> SignUpAndLogIn()
    {
        var accounts = Client<AccountClient>();
        var email = $"sdk-{Guid.NewGuid():N}@example.com";
        await accounts.Signup(new AccountCreateForm { Email = email, Password = "secret123", FirstName = "Sam", LastName = "Sdk" });
        return (await accounts.Login(email, "secret123")).Token;
    }

    /// <summary>Sends the principal's token from now on.</summary>
    async Task AsPrincipal()
    {
        // The wait is released in finally, so a failed sign-up does not block later callers.
        await Gate.WaitAsync();
        try { _principalToken ??= await SignUpAndLogIn(); }
        finally { Gate.Release(); }
        // Each instance puts the shared token on its own _http.
        _http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _principalToken);
    }

    /// <summary>
    /// Cuts the text to 20 characters: "Sdk school " is 11 of them, leaving 9 hex digits of the
    /// GUID, and "S " leaves 18.
    /// </summary>
    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..20];

    async Task<SchoolModel> NewSchool()
    {
        await AsPrincipal();
        // The answer carries the school and organization ids that the tests use afterwards.
        return await Client<SchoolClient>().AddAsync(new SchoolCreateForm
        {
            Academy = "Academy", Organization = new OrganizationCreateForm { Name = Unique("Sdk school"), Description = "d" },
        });
    }

    /// <summary>
    /// This test uses a new account of its own rather than the principal.
    /// </summary>
    [Fact]
    public async Task The_account_client_signs_up_logs_in_and_reads_the_signed_in_account()
    {
        var accounts = Client<AccountClient>();
        var email = $"sdk-{Guid.NewGuid():N}@example.com";
        // The sign-up is anonymous, as it runs before any token is set.
        await accounts.Signup(new AccountCreateForm { Email = email, Password = "secret123", FirstName = "Sam", LastName = "Sdk" });

        var signedIn = await accounts.Login(email, "secret123");
        // The token goes on the shared HttpClient, so the Get below is sent as this account.
        _http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", signedIn.Token);

        // Get takes a lambda that fills in its query, here the signed-in id.
        var account = await accounts.Get(e => e.Id = signedIn.Id);
        Assert.Equal(email, account.Email);
    }

    [Fact]
    public async Task The_school_client_adds_a_school_and_reads_it_back()
    {
        // The school is added by the principal.
        var school = await NewSchool();

        var read = await Client<SchoolClient>().ByIdAsync(school.Id);
        Assert.Equal(school.OrganizationId, read.OrganizationId);
        // The prefix comes from Unique, whose GUID tail varies.
        Assert.StartsWith("Sdk school", read.Organization!.Name);

        // The settings patch answers with the updated settings, handed to the caller's callback.
        OrganizationSettingUpdateForm? updated = null;
        // A JSON Patch replaces DocumentHeader.RightLine1, and the callback receives the settings
        // the server answers with.
        await Client<OrganizationClient>().Update(school.OrganizationId, new JsonPatchDocument<OrganizationSettingUpdateForm>().Replace(e => e.DocumentHeader!.RightLine1, "Tel 01"), e => updated = e);
        Assert.Equal("Tel 01", updated?.DocumentHeader?.RightLine1);
    }

    [Fact]
    public async Task The_student_client_adds_a_student_and_reads_it_back()
    {
        var school = await NewSchool();
        var students = Client<StudentClient>();
        // The student's account is given without a password.
        var student = await students.AddAsync(new StudentCreateForm
        {
            SchoolId = school.Id,
            Account = new AccountCreateForm { FirstName = "Ada", LastName = "Student", Email = $"{Guid.NewGuid():N}@student.invalid" },
        });

        // The account's first name survives the round trip.
        Assert.Equal("Ada", (await students.ByIdAsync(student.Id)).Account.FirstName);
    }

    [Fact]
    public async Task The_staff_client_adds_a_staff_member_and_reads_it_back()
    {
        var school = await NewSchool();
        var staff = Client<StaffClient>();
        var email = $"{Guid.NewGuid():N}@staff.invalid";
        // The staff member is added with an account and a job position.
        var added = await staff.AddAsync(new StaffCreateForm
        {
            OrganizationId = school.OrganizationId,
            Account = new AccountCreateForm { Email = email, UserName = email, FirstName = "Ada", LastName = "Byron" },
            JobPosition = new JobPositionCreateForm { Name = "Teacher", Department = "Maths", Qualification = "MSc" },
        });

        // The job position is returned with the staff member.
        Assert.Equal("Teacher", (await staff.ByIdAsync(added.Id)).JobPosition.Name);
    }

    [Fact]
    public async Task The_invoice_and_payment_clients_add_an_invoice_and_its_payment_and_read_them_back()
    {
        // Adds an invoice and a payment against the organization's account book, then checks
        // amount and description edits.
        var school = await NewSchool();
        // The SDK has no call for an organization's own book; the route the finance tests use gives it.
        var book = await System.Net.Http.Json.HttpClientJsonExtensions.GetFromJsonAsync<System.Text.Json.JsonElement>(_http, $"account_book/Organization/{school.OrganizationId}");
        var invoices = Client<InvoiceClient>();
        // The invoice is for 120 USD, due on 1 October 2026.
        var invoice = await invoices.AddAsync(new InvoiceCreateForm
        {
            Name = "Sdk fee", Description = "d", Amount = new MoneyModel { Value = 120, Currency = Currency.USD },
            DueOn = new DateTime(2026, 10, 1, 0, 0, 0, DateTimeKind.Utc), AccountBookId = (Id)book.GetProperty("id").GetString()!,
        });

        // The invoice is read back to check its fields and serves as the edit form below.
        var read = await invoices.ByIdAsync(invoice.Id);
        Assert.Equal("Sdk fee", read.Name);
        Assert.Equal(120, read.Amount.Value);

        var payments = Client<PaymentClient>();
        // 50 USD is paid against the invoice, on the invoice's own book.
        var payment = await payments.AddAsync(new PaymentCreateForm
        {
            Name = "Sdk fee paid", Method = PaymentMethod.Cash, AccountBookId = invoice.AccountBookId, InvoiceId = invoice.Id,
            Amount = new MoneyModel { Value = 50, Currency = Currency.USD },
        });
        Assert.Equal(50, (await payments.ByIdAsync(payment.Id)).Amount!.Value);
        // The organization's payment list holds this payment, linked to this invoice.
        Assert.Contains(await payments.All(false, q => q.OrganizationId = school.OrganizationId).ToListAsync(), e => e.Id == payment.Id && e.InvoiceId == invoice.Id);

        // The desktop's edit form patches the amount through the client; a paid invoice's amount is refused.
        read.Reset();
        read.Amount = new MoneyModel { Value = 150, Currency = Currency.USD };
        // While the 50 USD payment exists, raising the amount from 120 to 150 is refused; any
        // exception counts.
        await Assert.ThrowsAnyAsync<Exception>(() => invoices.PatchAsync((InvoiceUpdateForm)read));
        // Deleting the payment leaves the invoice unpaid.
        await payments.DeleteByIdAsync(payment.Id);
        // The same patch now succeeds.
        await invoices.PatchAsync((InvoiceUpdateForm)read);
        // The stored amount is now 150.
        Assert.Equal(150, (await invoices.ByIdAsync(invoice.Id)).Amount.Value);

        // Clearing a field sends a remove, which the server applies.
        read.Description = null;
        // With the description set to null, the patch carries a remove for it.
        await invoices.PatchAsync((InvoiceUpdateForm)read);
        Assert.Null((await invoices.ByIdAsync(invoice.Id)).Description);
    }

    [Fact]
    public async Task The_track_and_group_clients_add_a_group_and_read_it_back()
    {
        // The track is added with its education system inline, all through the SDK.
        var school = await NewSchool();
        var track = await Client<TrackClient>().AddAsync(new TrackCreateForm
        {
            Name = "Sciences", SchoolId = school.Id,
            EducationSystem = new EducationSystemCreateForm { Name = "System", LevelName = "Form", Duration = 7, Level = EducationLevel.CycleTwo, StudySystem = StudySystem.PerModule, GradingSystemId = (Id)"6" },
        });
        var groups = Client<GroupClient>();
        // The group is put in that track.
        var group = await groups.AddAsync(new GroupCreateForm { Name = "6e A", Level = 1, Capacity = 30, TrackId = track.Id });

        // The group's name is read back.
        Assert.Equal("6e A", (await groups.ByIdAsync(group.Id)).Name);
    }

    /// <summary>
    /// Posts JSON to a route under api/ and returns its "id". EnsureSuccessStatusCode throws on any
    /// non-success status.
    /// </summary>
    async Task<Id> Post(string route, object body) => (Id)(await (await _http.PostAsJsonAsync(route, body)).EnsureSuccessStatusCode().Content.ReadFromJsonAsync<System.Text.Json.JsonElement>()).GetProperty("id").GetString()!;

    [Fact]
    public async Task The_enrollment_schedule_and_mark_clients_add_them_and_read_them_back()
    {
        // Adds an enrollment, a schedule, a class and a mark, each through its SDK client and over
        // raw routes the SDK lacks.
        var school = await NewSchool();
        // The track is posted inline, and its id becomes the group's track_id.
        var group = await Post("group", new { name = "6e A", level = 1, capacity = 30, track_id = await Post("track", new
        {
            name = "Sciences", school_id = school.Id,
            education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" },
        }) });
        // The campaign needs a section of the organization, which is posted inline.
        var campaign = await Post("campaign", new
        {
            name = "2026-2027", organization_id = school.OrganizationId, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z",
            section_id = await Post("section", new { name = Unique("S"), description = "d", organization_id = school.OrganizationId }),
        });
        // The student is added as a candidate through the raw route.
        var student = await Post("student", new { school_id = school.Id, status = "Candidate", account = new { first_name = "Ada", last_name = "S", email = $"{Guid.NewGuid():N}@student.invalid" } });
        var enrollments = Client<EnrollmentClient>();
        // The enrollment places the student in the group for the campaign, with the status
        // Accepted.
        var enrollment = await enrollments.AddAsync(new EnrollmentCreateForm { StudentId = student, GroupId = group, CampaignId = campaign, Status = galneTra.Academics.ViewModels.Studies.Enums.EnrollmentStatus.Accepted });
        Assert.Equal(group, (await enrollments.ByIdAsync(enrollment.Id)).GroupId);

        var schedules = Client<ScheduleClient>();
        // The weekly Monday rule runs from 5 to 6 October 2026, so it holds exactly one lesson, on
        // the 5th. The activity is graded, so the schedule can take marks.
        var schedule = await schedules.AddAsync(new ScheduleCreateForm
        {
            DisciplineId = await Post("discipline", new { name = "Maths", sessions_per_week = 1, group_id = group, courses = new[] { new { name = "Maths", weight = 3, group_id = group } } }),
            ActivityId = await Post("activity", new { name = "Exam", school_id = school.Id, is_graded = true }),
            RRule = new() { Freq = TimeInterval.Weekly, ByDay = [DayOfWeek.Monday], StartOn = new DateTime(2026, 10, 5), EndsOn = new DateTime(2026, 10, 6), StartAt = new DateTime(2026, 10, 5, 8, 0, 0), EndsAt = new DateTime(2026, 10, 5, 10, 0, 0) },
        });
        Assert.Equal(schedule.DisciplineId, (await schedules.ByIdAsync(schedule.Id)).DisciplineId);
        // The event asked for 5 October falls on that date.
        Assert.Equal(new DateTime(2026, 10, 5), (await schedules.Event(schedule.Id, new DateTimeOffset(2026, 10, 5, 0, 0, 0, TimeSpan.Zero))).EventDate.Date);
        // The study plan's class client adds a group's class and lists it (both once reached no route).
        var classes = Client<ClassClient>();
        // The class reuses the schedule's discipline and activity, with 1-hour sessions.
        var @class = await classes.AddAsync(new ClassCreateForm { GroupId = group, DisciplineId = schedule.DisciplineId!.Value, ActivityId = schedule.ActivityId!.Value, SessionDuration = TimeSpan.FromHours(1) });
        // The group's class list holds exactly this class.
        Assert.Equal(@class.Id, Assert.Single(await classes.Query(e => e.GroupId = group).ToListAsync()).Id);

        var marks = Client<MarkClient>();
        // A score of 16 is given to the student on the graded schedule.
        var mark = await marks.AddAsync(new MarkCreateForm { StudentId = student, ScheduleId = schedule.Id, Score = 16 });
        Assert.Equal(16, (await marks.ByIdAsync(mark.Id)).Score);

        // The desktop's calls that send the id as a path segment (To(id)) reach the actions that take it.
        Assert.Contains(await marks.ByEvaluation(schedule.Id).ToListAsync(), e => e.Id == mark.Id);
        // AnyMark reports true because the mark above exists for this discipline.
        Assert.True(await marks.AnyMark(schedule.DisciplineId!.Value));
        Assert.Contains(await Client<DisciplineClient>().Query(e => e.GroupId = group).ToListAsync(), e => e.Id == schedule.DisciplineId);
        // The exception posted for the 5 October lesson is answered with true.
        Assert.True(await schedules.PostException(schedule.Id, new DateTime(2026, 10, 5)));
    }

    [Fact]
    public async Task The_desktop_start_registrations_make_a_host_that_starts_and_signs_in_through_the_sdk()
    {
        // As App.StartHostAsync registers them (less the WPF local-server host): a development host checks every
        // registration as it is built, and the server probe's BeaconClient asks for Factory.
        string? token = null;
        // The host is built under the Development environment, so registrations are checked as it
        // is built.
        using var host = Host.CreateDefaultBuilder().UseEnvironment("Development").ConfigureServices(services =>
        {
            services.AddSingleton(new Settings().JsonSetting).AddTransient<Factory>().AddMemoryCache().AddResilientHttpClient(_ => { });
            // The configure delegate runs whenever the factory creates an HttpClient, so the token
            // is attached only to clients created after it is set.
            services.AddHttpClient<ResilientHttpClient>(client =>
            {
                client.BaseAddress = new Uri(own.Server.BaseAddress, "api/");
                if (token is not null) client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            });
            // The leading slash in "/Events" replaces the base address's path rather than
            // appending to it.
            services.AddSdk().AddRealtime(() => new Uri(own.Server.BaseAddress, "/Events"), () => token ?? "").AddServerProbe();
        }).Build();
        await host.StartAsync();
        // The server probe's BeaconClient resolves from the host's services.
        Assert.NotNull(host.Services.GetRequiredService<BeaconClient>());

        // The sign-in: log in, then find the account by its e-mail and read it, as App.UpdateAccount does.
        var email = $"desk-{Guid.NewGuid():N}@example.com";
        // Sign-up and login both run with no token set.
        await host.Services.GetRequiredService<AccountClient>().Signup(new AccountCreateForm { Email = email, Password = "secret123", FirstName = "Dee", LastName = "Desk" });
        token = (await host.Services.GetRequiredService<AccountClient>().Login(email, "secret123")).Token;
        // This client is resolved after the token is set.
        var accounts = host.Services.GetRequiredService<AccountClient>();
        // The account's id is found from its e-mail, and the account is then read by that id.
        var id = (await accounts.ByEmail(email)).Id;
        Assert.Equal(email, (await accounts.Get(e => e.Id = id)).Email);
        // The host is stopped before the test ends.
        await host.StopAsync();
    }

    [Fact]
    public async Task The_file_client_uploads_and_reads_back_and_the_notification_client_lists_the_upload()
    {
        // The upload is filed under the new school's organization.
        var school = await NewSchool();
        var (files, notifications) = (Client<FileClient>(), Client<NotificationClient>());
        // A file that is not there is an error, not an empty file.
        await Assert.ThrowsAnyAsync<Exception>(() => files.Download((Id)"zzzzzz"));
        // The server's listener starts half a minute after it and hands on the notices of later uploads alone: upload again till one comes.
        for (var tries = 40; ; tries--)
        {
            // The file is attached to the organization through q.With.
            var id = await files.Upload(new MemoryStream("hello"u8.ToArray()), "hello.txt", q => q.With(school.OrganizationId, EntityKind.Organization));
            // The download returns exactly the uploaded bytes.
            Assert.Equal("hello"u8.ToArray(), await files.Download(id));
            await Task.Delay(3000);
            // The test looks for a notification whose operation is about this upload.
            if ((await notifications.All().ToListAsync()).FirstOrDefault(e => e.Operation!.EntityId == id) is { } upload)
            {
                // Reading by the operation's id returns the same notification.
                Assert.Equal(upload.Id, (await notifications.By(upload.Operation!.Id)).Id);
                break;
            }
            // The loop fails after 41 attempts (tries from 40 down to 0), about two minutes
            // counting the 3-second waits.
            Assert.True(tries > 0);
        }
    }

    [Fact]
    public async Task The_report_client_describes_and_generates_a_report()
    {
        // The student is added so that the report has someone to describe.
        var school = await NewSchool();
        var student = await Post("student", new { school_id = school.Id, status = "Candidate", account = new { first_name = "Ada", last_name = "S", email = $"{Guid.NewGuid():N}@student.invalid" } });
        var reports = Client<ReportingClient>();
        // A lower-case name still finds the report, whose Number is the canonical
        // "Student.IdentityCard".
        Assert.Equal("Student.IdentityCard", (await reports.Get("student.identitycard"))!.Number);

        // The report is generated for the student as a PDF, with "Model 01" as the search, and its
        // stream is read as text.
        using var pdf = new StreamReader(await reports.Generate("Student.IdentityCard", [q => q.With(student, "Student")], q => { q.Search = "Model 01"; q.Format = FileFormat.Pdf; }));
        // Every PDF file begins with the bytes "%PDF".
        Assert.StartsWith("%PDF", await pdf.ReadToEndAsync());
    }

    [Fact]
    public async Task AddRealtime_connects_with_the_token_and_receives_a_changed_entity()
    {
        // The school's organization receives the provider adds that cause the pushes.
        var school = await NewSchool();
        var pushed = new TaskCompletionSource<OperationArg>();
        // A second subscriber through the same overload is served as well, not replaced by the next one.
        var other = new TaskCompletionSource<OperationArg>();
        // The first subscription only records what it receives in `other`; the `using` ends it
        // when the test does.
        using var first = Client<OperationHub>().On(e => { other.TrySetResult(e); });
        // This is the second subscription through the same On overload.
        using var subscription = Client<OperationHub>().On(e => { pushed.TrySetResult(e); });
        // The whole wait is bounded at three minutes.
        using var cancel = new CancellationTokenSource(TimeSpan.FromMinutes(3));
        // Listening is started and not awaited; the cancel below stops it.
        var listening = Client<NotificationClient>().StartAsync(cancel.Token);
        // The server's listener starts half a minute after it; changes made before reach no one.
        while (!pushed.Task.IsCompleted)
        {
            // Each pass adds another provider, so a change is sent again until a push arrives.
            await Post("provider", new { name = "Pushed", provider = "SendGrid", login = "apikey", password = "p", organization_id = school.OrganizationId });
            // Each pass waits at most 5 seconds for a push.
            await Task.WhenAny(pushed.Task, Task.Delay(5000, cancel.Token));
        }
        // The pushed change is the add of a provider.
        Assert.Equal(EntityAction.Add, (await pushed.Task).Action);
        // The first subscriber must receive an add too, within 10 seconds.
        Assert.Equal(EntityAction.Add, (await other.Task.WaitAsync(TimeSpan.FromSeconds(10))).Action);
        // Cancelling stops the listener that StartAsync began.
        cancel.Cancel();
    }
}
