/*
 * Drives the finance HTTP API end to end against a server started for this class alone.
 * FinanceServer, an xUnit class fixture, starts that server, signs up and logs in an
 * administrator, and creates a school, then reads the school's organization and that
 * organization's account book. FinanceTests takes those values through its primary constructor and
 * sends every request through small helpers: Json checks the status and parses the body, List
 * reads either a JSON array or newline-delimited lines, and Patch sends a one-operation JSON
 * Patch. Billed builds a fixed set of plans, instalments, enrollments and payments, and two tests
 * check figures traced from its numbers. All tests write into the one organization, so
 * organization-wide lists are searched with Contains or compared with lower bounds rather than
 * counted.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// A server of its own (started once for the class): its first school makes the root organization, whose account
/// book then holds the invoices, and whose administrator takes the payments into a staff book.
/// </summary>
public sealed class FinanceServer : IAsyncLifetime
{
    /// <summary>
    /// Created here rather than taken from the collection, so the class talks to a server of its
    /// own.
    /// </summary>
    public ServerFixture Server { get; } = new();
    /// <summary>
    /// Null until InitializeAsync has logged in; from then on it carries the administrator's bearer
    /// token on every request.
    /// </summary>
    public HttpClient Admin { get; private set; }
    public string OrganizationId { get; private set; }
    public string SchoolId { get; private set; }
    public string BookId { get; private set; }

    public async Task InitializeAsync()
    {
        // The server must be running before Client and BaseAddress are used below.
        await Server.InitializeAsync();
        const string email = "hfin-admin@galnetra.invalid";
        // Sign-up answers 400 although it creates the account; the login tells.
        await Server.Client.PostAsJsonAsync("api/account/signup", new { email, password = "Passw0rd!x", firstName = "Fin", lastName = "Admin" });
        // Json fails the test unless the login answers 200, so a sign-up that did not create the
        // account is caught here; the token is read from the "token" property.
        var login = await FinanceTests.Json(await Server.Client.PostAsJsonAsync("api/account/login", new { email, password = "Passw0rd!x" }), HttpStatusCode.OK);
        // A separate client is used so the bearer header is set on it alone and not on
        // Server.Client; the 60-second timeout leaves room for slow first requests.
        Admin = new HttpClient { BaseAddress = Server.BaseAddress, Timeout = TimeSpan.FromSeconds(60) };
        Admin.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("token").GetString());

        // The school's creation answers 201 with both its own id and the id of the organization it
        // belongs to.
        var school = await FinanceTests.Json(await Admin.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = "Hfin School", description = "d" } }), HttpStatusCode.Created);
        SchoolId = school.GetProperty("id").GetString();
        OrganizationId = school.GetProperty("organization_id").GetString();
        // The entity kind and id go in the path; the book's id is the only field kept.
        BookId = (await FinanceTests.Json(await Admin.GetAsync($"api/account_book/Organization/{OrganizationId}"), HttpStatusCode.OK)).GetProperty("id").GetString();
    }

    public async Task DisposeAsync()
    {
        // The null-conditional covers a failed InitializeAsync that never set Admin.
        Admin?.Dispose();
        await Server.DisposeAsync();
    }
}

/// <summary>
/// The collection attribute and the class fixture give the class two servers: the collection's
/// shared ServerFixture, and this class's own FinanceServer, built once and initialized before the
/// first test.
/// </summary>
[Collection("server")]
public class FinanceTests(ServerFixture _, FinanceServer own) : IClassFixture<FinanceServer>
{
    /// <summary>
    /// xUnit builds a new instance for each test, so these fields are copied from the one fixture
    /// again each time.
    /// </summary>
    readonly HttpClient _admin = own.Admin;
    readonly string _organization = own.OrganizationId;
    readonly string _book = own.BookId;

    /// <summary>
    /// The body is read before the assert so that a failure message shows the method, the URI, the
    /// numeric status and the server's text. An empty body gives a default JsonElement, whose
    /// GetProperty throws, so callers only read from non-empty answers. Clone detaches the element
    /// from the parsed document.
    /// </summary>
    public static async Task<JsonElement> Json(HttpResponseMessage response, HttpStatusCode expected)
    {
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(expected == response.StatusCode, $"{response.RequestMessage?.Method} {response.RequestMessage?.RequestUri}: {(int)response.StatusCode} {body}");
        return body.Length == 0 ? default : JsonDocument.Parse(body).RootElement.Clone();
    }

    /// <summary>The lines of a newline-delimited JSON list.</summary>
    async Task<List<JsonElement>> List(string url)
    {
        var response = await _admin.GetAsync(url);
        var body = await response.Content.ReadAsStringAsync();
        Assert.True(response.StatusCode == HttpStatusCode.OK, $"GET {url}: {(int)response.StatusCode} {body}");
        // A body whose first non-blank character is '[' is parsed as one array; otherwise each
        // non-empty line is parsed as one JSON value. An empty body therefore gives an empty list.
        return body.Trim().StartsWith('[')
            ? [.. JsonDocument.Parse(body).RootElement.EnumerateArray().Select(e => e.Clone())]
            : [.. body.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonDocument.Parse(e).RootElement.Clone())];
    }

    /// <summary>
    /// Throws if the element has no "id" property or it is not a string or null.
    /// </summary>
    static string Id(JsonElement element) => element.GetProperty("id").GetString();

    /// <summary>
    /// Every amount is sent as a value with the currency fixed to USD.
    /// </summary>
    static object Money(decimal value) => new { value, currency = "USD" };

    /// <summary>
    /// The body is an array holding a single replace operation, so only the field at path changes.
    /// An object value is serialized as a nested object, which is how the amount patch below sends
    /// a whole money.
    /// </summary>
    Task<HttpResponseMessage> Patch(string url, string path, object value) =>
        _admin.PatchAsync(url, new StringContent(JsonSerializer.Serialize(new[] { new { op = "replace", path, value } }), Encoding.UTF8, "application/json-patch+json"));

    /// <summary>
    /// Creates an invoice on the organization's book with a fixed due date and returns only its id;
    /// any status other than 201 fails the test.
    /// </summary>
    async Task<string> NewInvoice(string name, decimal amount) =>
        Id(await Json(await _admin.PostAsJsonAsync("api/invoice", new { name, amount = Money(amount), due_on = "2026-10-01T00:00:00Z", account_book_id = _book }), HttpStatusCode.Created));

    /// <summary>
    /// The whole payment is returned because tests read the book the server put it in. With no
    /// invoiceId, invoice_id is sent as JSON null.
    /// </summary>
    async Task<JsonElement> Pay(string name, decimal amount, string invoiceId = null) =>
        await Json(await _admin.PostAsJsonAsync("api/payment", new { name, method = "Cash", account_book_id = _book, invoice_id = invoiceId, amount = Money(amount) }), HttpStatusCode.Created);

    [Fact]
    public async Task An_invoice_is_created_read_renamed_and_deleted()
    {
        // The amount is posted as 120 and read back as 120m to check that the value survives a
        // round trip.
        var id = await NewInvoice("Hfin fee", 120);
        var invoice = await Json(await _admin.GetAsync($"api/invoice?id={id}"), HttpStatusCode.OK);
        Assert.Equal(120m, invoice.GetProperty("amount").GetProperty("value").GetDecimal());

        await Json(await Patch($"api/invoice?id={id}", "/name", "Hfin fee 2"), HttpStatusCode.OK);
        Assert.Equal("Hfin fee 2", (await Json(await _admin.GetAsync($"api/invoice?id={id}"), HttpStatusCode.OK)).GetProperty("name").GetString());
        // An object value (the amount) is applied too.
        await Json(await Patch($"api/invoice?id={id}", "/amount", Money(150)), HttpStatusCode.OK);
        Assert.Equal(150m, (await Json(await _admin.GetAsync($"api/invoice?id={id}"), HttpStatusCode.OK)).GetProperty("amount").GetProperty("value").GetDecimal());

        await Json(await _admin.DeleteAsync($"api/invoice?id={id}"), HttpStatusCode.OK);
        // Any status other than 200 counts as gone, since this test does not pin the exact status.
        Assert.NotEqual(HttpStatusCode.OK, (await _admin.GetAsync($"api/invoice?id={id}")).StatusCode);
    }

    [Fact]
    public async Task A_payment_on_an_invoice_is_numbered_kept_in_the_staff_book_and_counted()
    {
        // The body is read raw, so the number must come back as unquoted text starting with "P"
        // for this check to pass.
        Assert.StartsWith("P", await (await _admin.GetAsync("api/payment/next_number")).Content.ReadAsStringAsync());
        var invoiceId = await NewInvoice("Hfin tuition", 1000);
        var payment = await Pay("Hfin tuition paid", 300, invoiceId);
        // The payment is taken into the cashier's own (staff) book, not the invoice's.
        Assert.NotEqual(_book, payment.GetProperty("account_book_id").GetString());

        // Search all payments of the organization, which include those made by the other tests.
        var payments = await List($"api/payments?organization_id={_organization}");
        // The list holds the payments and the invoices, the payment under its invoice's name.
        Assert.Contains(payments, e => e.GetProperty("name").GetString() == "Hfin tuition" && e.GetProperty("amount").GetProperty("value").GetDecimal() == 300m);
        // Grouped by method; the cash payment above makes a "Cash" key appear.
        var byMethod = await List($"api/payment/by_method?organization_id={_organization}");
        Assert.Contains(byMethod, e => e.GetProperty("key").GetString() == "Cash");
        // These two calls only check for 200 and a body that parses as a list.
        await List($"api/payment/recurring_revenue?organization_id={_organization}");
        await List($"api/payment/monthly_expected_collected?organization_id={_organization}");
        // This route takes organizationId in camel case, unlike the other routes.
        await Json(await _admin.GetAsync($"api/payment/labels?organizationId={_organization}"), HttpStatusCode.OK);
        // A payment outside a payment plan has no plan.
        Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"api/payment/invoice?id={Id(payment)}")).StatusCode);

        // The lower bound allows for payments made by other tests in the same organization, in any
        // order.
        var rate = await Json(await _admin.GetAsync($"api/finance/collection_rate?organization_id={_organization}"), HttpStatusCode.OK);
        // The check passes with this test's 300 alone.
        Assert.True(rate.GetProperty("paid").GetProperty("value").GetDecimal() >= 300);
    }

    [Fact]
    public async Task An_invoice_with_a_payment_cannot_be_deleted_until_the_payment_is()
    {
        var invoiceId = await NewInvoice("Hfin books", 80);
        var payment = await Pay("Hfin books paid", 80, invoiceId);

        // The order matters: the invoice is refused with 400 while its payment exists, and it
        // deletes only after the payment is gone.
        await Json(await _admin.DeleteAsync($"api/invoice?id={invoiceId}"), HttpStatusCode.BadRequest);
        await Json(await _admin.DeleteAsync($"api/payment?id={Id(payment)}"), HttpStatusCode.OK);
        await Json(await _admin.DeleteAsync($"api/invoice?id={invoiceId}"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task A_transfer_to_a_book_the_cashier_can_write_is_approved_at_once_and_cannot_be_cancelled()
    {
        // A payment with no invoice; the server places it in the administrator's staff book, which
        // becomes the transfer's source.
        var payment = await Pay("Hfin cash in", 50);
        var staffBook = payment.GetProperty("account_book_id").GetString();

        // The administrator can write the organization's book, so the transfer is created already
        // approved.
        var transfer = await Json(await _admin.PostAsJsonAsync("api/payment_transfer", new { source_id = staffBook, target_id = _book, items = new[] { Id(payment) } }), HttpStatusCode.Created);
        // Approving or cancelling an approved transfer both answer 400.
        await Json(await _admin.PutAsync($"api/payment_transfer/approve?id={Id(transfer)}", null), HttpStatusCode.BadRequest);
        await Json(await _admin.PutAsync($"api/payment_transfer/cancel?id={Id(transfer)}", null), HttpStatusCode.BadRequest);
        Assert.Contains(await List($"api/payment_transfers?organization_id={_organization}"), e => Id(e) == Id(transfer));

        // A transfer must carry at least one payment of the source book.
        await Json(await _admin.PostAsJsonAsync("api/payment_transfer", new { source_id = staffBook, target_id = _book, items = Array.Empty<string>() }), HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task A_payment_in_a_transfer_that_waits_for_approval_cannot_be_deleted()
    {
        // A cashier who may not write the organization's book: the transfer to it waits for approval.
        var email = $"{Guid.NewGuid():N}@cashier.invalid";
        // A fresh address per run gives a new account; the client is disposed when the test ends.
        using var cashier = await own.Server.SignedInClient(email);
        // The administrator adds the account as staff of the organization, which lets it take
        // payments. This must come before the payment below.
        await Json(await _admin.PostAsJsonAsync("api/staff", new { organization_id = _organization, account = new { first_name = "Cas", last_name = "Hier", email } }), HttpStatusCode.Created);
        // The payment names the organization's book, but its answer carries the book it was placed
        // in, and that book is the transfer's source.
        var payment = await Json(await cashier.PostAsJsonAsync("api/payment", new { name = "Hfin held", method = "Cash", account_book_id = _book, amount = Money(40) }), HttpStatusCode.Created);
        await Json(await cashier.PostAsJsonAsync("api/payment_transfer", new { source_id = payment.GetProperty("account_book_id").GetString(), target_id = _book, items = new[] { Id(payment) } }), HttpStatusCode.Created);

        // The payment is still pending in a transfer awaiting approval, so its deletion is
        // refused.
        await Json(await cashier.DeleteAsync($"api/payment?id={Id(payment)}"), HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task Account_books_are_read_by_id_by_entity_listed_and_set()
    {
        // The organization's book, read by id, must be one that takes invoices; compare the staff
        // book refused at the end of the file.
        var book = await Json(await _admin.GetAsync($"api/account_book?id={_book}"), HttpStatusCode.OK);
        Assert.Equal(_book, Id(book));
        Assert.True(book.GetProperty("accepts_invoices").GetBoolean());

        // include_empty=true lists books even when nothing has been posted to them.
        var books = await List($"api/account_books?organization_id={_organization}&include_empty=true");
        Assert.Contains(books, e => Id(e) == _book);
        // Only the status of the settings read is checked.
        await Json(await _admin.GetAsync($"api/account_book/setting/Organization/{_organization}"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task A_bank_account_is_opened_with_its_book_read_renamed_and_listed()
    {
        // Opening a bank account answers 201 with its id.
        var bank = await Json(await _admin.PostAsJsonAsync("api/bank_account", new { name = "Hfin Bank", bank_name = "Hfin", account_number = "123", organization_id = _organization, country_id = 1, initial_amount = 0 }), HttpStatusCode.Created);
        // The bank account's own id is passed in the parameter named organizationId, on both the
        // read and the patch.
        Assert.Equal("Hfin Bank", (await Json(await _admin.GetAsync($"api/bank_account?organizationId={Id(bank)}"), HttpStatusCode.OK)).GetProperty("name").GetString());

        await Json(await Patch($"api/bank_account?organizationId={Id(bank)}", "/name", "Hfin Bank 2"), HttpStatusCode.OK);
        Assert.Contains(await List("api/bank_accounts"), e => Id(e) == Id(bank) && e.GetProperty("name").GetString() == "Hfin Bank 2");
        // The banks list is keyed by the current, renamed name. The book checked next is searched
        // for under the name given at opening.
        Assert.Contains(await List("api/bank_account/banks"), e => e.GetProperty("key").GetString() == "Hfin Bank 2");
        // The bank account is opened with an account book of its own in the organization.
        Assert.Contains(await List($"api/account_books?organization_id={_organization}&include_empty=true"), e => e.GetProperty("name").GetString() == "Hfin Bank");
    }

    [Fact]
    public async Task The_analytics_answer_for_the_organization()
    {
        // A 40 invoice with 20 paid on it, so the analytics below have figures of this test's own.
        await Pay("Hfin analytics", 20, await NewInvoice("Hfin analytics fee", 40));
        var filter = $"organization_id={_organization}&school_id={own.SchoolId}";
        // Each route gets the same organization and school filter, and only a 200 status is
        // checked.
        foreach (var route in new[] { "statement", "by_students", "registrations", "statements", "breakdown", "debtors", "debt_aging", "operational_alerts" })
            Assert.Equal(HttpStatusCode.OK, (await _admin.GetAsync($"api/finance/{route}?{filter}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _admin.GetAsync($"api/finance/enrolls_per_group?schoolId={own.SchoolId}")).StatusCode);
        // The 3 in the path is sent as given; only the status is checked.
        Assert.Equal(HttpStatusCode.OK, (await _admin.GetAsync($"api/finance/staff_per_year/3?schoolId={own.SchoolId}")).StatusCode);

        // The organization book's filter takes its children, the students' books, too: the first book of them answers.
        await Json(await _admin.GetAsync($"api/finance/balance?account_book_id={_book}"), HttpStatusCode.OK);

        var overview = await Json(await _admin.GetAsync($"api/finance/overview?entity=Organization&entityId={_organization}"), HttpStatusCode.OK);
        // A lower bound, since other tests add invoices to the same organization.
        Assert.True(overview.GetProperty("total").GetProperty("value").GetDecimal() >= 40);
    }

    /// <summary>
    /// Posts the body, requires 201 and returns the new id.
    /// </summary>
    async Task<string> Post(string url, object body) => Id(await Json(await _admin.PostAsJsonAsync(url, body), HttpStatusCode.Created));

    /// <summary>A group of the school with a campaign (September to June) and a student; returns their ids.</summary>
    async Task<(string Group, string Campaign, string Student)> GroupCampaignStudent(string startOn = "2026-09-01T00:00:00Z", string endsOn = "2027-06-30T00:00:00Z")
    {
        // Each name is cut to 10 characters, the prefix plus 8 hex digits of a new GUID, so
        // repeated calls do not collide. The track belongs to the school, the group to the track,
        // and the section and campaign to the organization; the campaign's dates bound its
        // invoices' due dates.
        var track = await Post("api/track", new { name = $"T {Guid.NewGuid():N}"[..10], school_id = own.SchoolId, education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" } });
        var group = await Post("api/group", new { name = $"G {Guid.NewGuid():N}"[..10], level = 1, capacity = 30, track_id = track });
        var section = await Post("api/section", new { name = $"S {Guid.NewGuid():N}"[..10], description = "d", organization_id = _organization });
        var campaign = await Post("api/campaign", new { name = $"C {Guid.NewGuid():N}"[..10], section_id = section, organization_id = _organization, start_on = startOn, ends_on = endsOn });
        return (group, campaign, await Student());
    }

    /// <summary>
    /// A candidate with a random email address, so each call makes a new student.
    /// </summary>
    Task<string> Student() => Post("api/student", new { school_id = own.SchoolId, status = "Candidate", account = new { first_name = "Ada", last_name = "Fin", email = $"{Guid.NewGuid():N}@student.invalid" } });

    /// <summary>The student's book id, as the student is written: a plain number (a string id is read as hex).</summary>
    async Task<JsonElement> Book(string student) => (await Json(await _admin.GetAsync($"api/student?id={student}"), HttpStatusCode.OK)).GetProperty("account_book_id");

    /// <summary>Plan "Tuition" (300 due 70 days ago, 300 due 20 days ago, 400 due in 40 days) for students A and B, plan
    /// "Transport" (150 due 45 days ago) for C; A paid 200 then 100 on the first instalment, B 300. Billed 2150, paid 600.</summary>
    async Task<(string Campaign, string Group, string[] Students, string First)> Billed()
    {
        // Today's UTC date moved by the given days, at midnight; for example, Day(-70) is the date
        // 70 days back.
        static string Day(int days) => DateTimeOffset.UtcNow.Date.AddDays(days).ToString("yyyy-MM-ddT00:00:00Z");
        // The campaign runs from 120 days back to 200 days ahead, so every due date below, from
        // -70 to +40, falls inside it.
        var (group, campaign, a) = await GroupCampaignStudent(Day(-120), Day(200));
        // students[0] is A, and the two new students are B and C.
        string[] students = [a, await Student(), await Student()];
        var plans = new List<JsonElement>();
        // plans[0] is Tuition and plans[1] is Transport, both on the same group and campaign.
        foreach (var name in new[] { "Tuition", "Transport" })
            plans.Add(await Json(await _admin.PostAsJsonAsync("api/group_payment_plan", new { group_id = group, payment_plan = new { name, description = "d", campaign_id = campaign } }), HttpStatusCode.Created));
        // An invoice hangs on the plan's payment_plan_id, not on the group plan's id, and its name
        // is made from its numbers, for example "I300-70".
        Task<string> Invoice(int plan, decimal amount, int due) => Post("api/invoice", new { name = $"I{amount}{due}", amount = Money(amount), due_on = Day(due), account_book_id = _book, payment_plan_id = plans[plan].GetProperty("payment_plan_id").GetString() });
        // Only the first Tuition instalment is kept, since every payment below goes against it.
        var first = await Invoice(0, 300, -70);
        await Invoice(0, 300, -20);
        await Invoice(0, 400, 40);
        await Invoice(1, 150, -45);
        for (var i = 0; i < 3; i++)
            await Post("api/enrollment", new { student_id = students[i], campaign_id = campaign, group_id = group, plan_id = Id(plans[i / 2]), status = "Accepted", description = "d" });
        foreach (var (student, amount) in new[] { (a, 200m), (a, 100m), (students[1], 300m) })
            await Post("api/payment", new { name = "t", method = "Cash", account_book_id = await Book(student), invoice_id = first, amount = Money(amount) });
        return (campaign, group, students, first);
    }

    /// <summary>A money's value (a zero one is written without it).</summary>
    static decimal Value(JsonElement money) => money.TryGetProperty("value", out var value) ? value.GetDecimal() : 0;

    /// <summary>
    /// Reads one money property from a 200 answer at url.
    /// </summary>
    async Task<decimal> Value(string url, string property) => Value((await Json(await _admin.GetAsync(url), HttpStatusCode.OK)).GetProperty(property));

    [Fact]
    public async Task A_students_dues_count_the_plan_invoices_from_the_enrollment_and_a_payment_is_held_to_what_is_left()
    {
        // Only the students and the first instalment are needed here.
        var (_, _, students, first) = await Billed();
        // B paid one of the two instalments due, C nothing: their dues were read as 0 until a payment made the copies.
        Assert.Equal(300m, Value(await Json(await _admin.GetAsync($"api/invoice/due_by_student?studentId={students[1]}"), HttpStatusCode.OK)));
        // 0.5 matches B's 300 paid over the 600 due so far.
        Assert.Equal(0.5m, decimal.Parse(await _admin.GetStringAsync($"api/invoice/advancement_by_student?studentId={students[1]}")));
        // C owes the single Transport instalment of 150, which is already past due, and has paid
        // nothing.
        Assert.Equal(150m, Value(await Json(await _admin.GetAsync($"api/invoice/due_by_student?studentId={students[2]}"), HttpStatusCode.OK)));
        Assert.Equal(0m, decimal.Parse(await _admin.GetStringAsync($"api/invoice/advancement_by_student?studentId={students[2]}")));

        // A's first instalment is paid in full: one more is refused (the plan invoice's balance was checked, not A's).
        await Json(await _admin.PostAsJsonAsync("api/payment", new { name = "t", method = "Cash", account_book_id = await Book(students[0]), invoice_id = first, amount = Money(1) }), HttpStatusCode.BadRequest);
        // A's payments, not every payment of the server.
        Assert.Equal([200m, 100m], (await List($"api/payment/by_student?student_id={students[0]}")).Select(e => e.GetProperty("value").GetProperty("value").GetDecimal()));
    }

    [Fact]
    public async Task The_finance_figures_count_each_plan_invoice_once_per_student_on_the_plan()
    {
        var (campaign, group, students, _) = await Billed();
        // The total is Tuition's 1000 for each of A and B plus C's 150; the paid figure is 200 +
        // 100 + 300.
        Assert.Equal(2150m, await Value($"api/finance/collection_rate?campaign_id={campaign}", "total"));
        Assert.Equal(600m, await Value($"api/finance/collection_rate?campaign_id={campaign}", "paid"));
        // A's statement is the whole Tuition plan, 300 + 300 + 400, while A's balance shows only
        // A's own 300 paid.
        Assert.Equal(1000m, await Value($"api/finance/statement?student_id={students[0]}", "amount"));
        Assert.Equal(300m, await Value($"api/finance/balance?student_id={students[0]}", "paid"));
        // The per-student amounts, 1000, 1000 and 150, add up to the same 2150.
        Assert.Equal(2150m, (await List($"api/finance/by_students?group_id={group}")).Sum(e => Value(e.GetProperty("amount"))));
        // Two entries, in this order; this route names the property "Value" with a capital letter.
        Assert.Equal([600m, 150m], (await List($"api/finance/debtors?campaign_id={campaign}")).Select(e => Value(e.GetProperty("Value"))));

        // What is due so far (1350), with the payments the cashier took on the students' copies.
        Assert.Equal(1350m, await Value($"api/finance/get_balance_async?campaign_id={campaign}", "total"));
        // The total of 1350 is 600 past due for each of A and B plus C's 150; the paid figure is
        // all 600.
        Assert.Equal(600m, await Value($"api/finance/get_balance_async?campaign_id={campaign}", "paid"));
        // The students who still owe, each with what is due and what was paid.
        var defaulters = await List($"api/finance/defaulters?organization_id={_organization}&group_id={group}&excludeSolvents=true&excludeInsolvents=false");
        // One tuple per student, in the order A, B, C: A and B each owe 600 due with 300 paid, and
        // C owes 150 with nothing paid.
        Assert.Equal([(600m, 300m), (600m, 300m), (150m, 0m)], defaulters.Select(e => (Value(e.GetProperty("amount")), Value(e.GetProperty("amount_paid")))));
        // With the switches left out, the students who still owe are listed too.
        Assert.Equal(3, (await List($"api/finance/defaulters?organization_id={_organization}&group_id={group}")).Count);
    }

    [Fact]
    public async Task A_group_payment_plan_is_created_renamed_read_invoiced_to_its_student_and_deleted_once_empty()
    {
        var (group, campaign, student) = await GroupCampaignStudent();
        var plan = await Json(await _admin.PostAsJsonAsync("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Hfin tuition", description = "d", campaign_id = campaign } }), HttpStatusCode.Created);
        // The path reaches into the nested payment plan, so only its name changes.
        await Json(await Patch($"api/group_payment_plan?id={Id(plan)}", "/payment_plan/name", "Hfin tuition 2"), HttpStatusCode.OK);
        Assert.Equal("Hfin tuition 2", (await Json(await _admin.GetAsync($"api/group_payment_plan?id={Id(plan)}"), HttpStatusCode.OK)).GetProperty("payment_plan").GetProperty("name").GetString());
        Assert.Contains(await List($"api/group_payment_plans?group_id={group}"), e => Id(e) == Id(plan));

        // The invoice takes the plan's payment_plan_id, while the enrollment below takes the group
        // plan's own id.
        var invoice = await Post("api/invoice", new { name = "Term 1", amount = Money(100), due_on = "2026-10-01T00:00:00Z", account_book_id = _book, payment_plan_id = plan.GetProperty("payment_plan_id").GetString() });
        await Post("api/enrollment", new { student_id = student, campaign_id = campaign, group_id = group, plan_id = Id(plan), status = "Accepted", description = "d" });
        // The plan shows its invoice (not the student's copy) and the group's enrollment.
        var read = await Json(await _admin.GetAsync($"api/group_payment_plan?id={Id(plan)}"), HttpStatusCode.OK);
        // The single invoice listed on the plan is the one posted above.
        Assert.Equal(invoice, Id(Assert.Single(read.GetProperty("payment_plan").GetProperty("invoices").EnumerateArray())));
        // The count is read as text and starts with "1 ".
        Assert.StartsWith("1 ", read.GetProperty("enrollments_count").GetString());
        // The list view of the plan also holds exactly one invoice.
        Assert.Single(Assert.Single(await List($"api/group_payment_plans?group_id={group}"), e => Id(e) == Id(plan)).GetProperty("payment_plan").GetProperty("invoices").EnumerateArray());
        var studentBook = await Book(student);
        // 30 is paid against the plan's invoice, from the student's book.
        var payment = await Post("api/payment", new { name = "t", method = "Cash", account_book_id = studentBook, invoice_id = invoice, amount = Money(30) });

        // The student's plan lists the plan's invoice with the student's payment on it, as does the payment's own plan.
        var invoices = Assert.Single(await List($"api/group_payment_plan/invoices?student_id={student}")).GetProperty("payment_plan").GetProperty("invoices");
        // This payment is the only instalment listed under that invoice.
        Assert.Equal(payment, Id(Assert.Single(Assert.Single(invoices.EnumerateArray(), e => Id(e) == invoice).GetProperty("installments").EnumerateArray())));
        // Looking up the plan through the payment gives back the group plan's id.
        Assert.Equal(Id(plan), Id(await Json(await _admin.GetAsync($"api/group_payment_plan/invoice?student_id={student}&payment_id={payment}"), HttpStatusCode.OK)));

        // The plan still has an invoice and an enrollment, so deletion is refused; a plan with
        // neither is deleted below.
        await Json(await _admin.DeleteAsync($"api/group_payment_plan?id={Id(plan)}"), HttpStatusCode.BadRequest);
        var empty = await Post("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Hfin books", description = "d", campaign_id = campaign } });
        await Json(await _admin.DeleteAsync($"api/group_payment_plan?id={empty}"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task An_invoice_is_refused_outside_its_campaign_or_on_a_book_that_takes_no_invoices()
    {
        var (group, campaign, _) = await GroupCampaignStudent();
        var plan = (await Json(await _admin.PostAsJsonAsync("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Hfin late", description = "d", campaign_id = campaign } }), HttpStatusCode.Created)).GetProperty("payment_plan_id").GetString();
        // The due date falls after the end that GroupCampaignStudent gives the campaign by
        // default, so the invoice is refused with 400.
        var late = await Json(await _admin.PostAsJsonAsync("api/invoice", new { name = "Late", amount = Money(10), due_on = "2027-08-01T00:00:00Z", account_book_id = _book, payment_plan_id = plan }), HttpStatusCode.BadRequest);
        Assert.Equal("Invalid Due Date", late.GetProperty("title").GetString());

        // The cashier's (staff) book takes payments, not invoices.
        var staffBook = (await Pay("Hfin staff book", 5)).GetProperty("account_book_id").GetString();
        // The book exists, but because it takes no invoices the invoice is answered with 404.
        var notFound = await Json(await _admin.PostAsJsonAsync("api/invoice", new { name = "Staff", amount = Money(10), due_on = "2026-10-01T00:00:00Z", account_book_id = staffBook }), HttpStatusCode.NotFound);
        // The short label is the title and the sentence naming the book is the detail.
        Assert.Equal("Not Found", notFound.GetProperty("title").GetString());
        // The detail names the book's type, AccountBook.
        Assert.Contains("AccountBook", notFound.GetProperty("detail").GetString());
    }
}
