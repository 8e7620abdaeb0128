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
    public ServerFixture Server { get; } = new();
    public HttpClient Admin { get; private set; }
    public string OrganizationId { get; private set; }
    public string SchoolId { get; private set; }
    public string BookId { get; private set; }

    public async Task InitializeAsync()
    {
        await Server.InitializeAsync();
        const string email = "hfin-admin@galnetra.invalid";
        // Sign-up answers 400 although it creates the account; the login tells.
        await Server.Client.PostAsJsonAsync("api/account/signup", new { email, password = "Passw0rd!x", firstName = "Fin", lastName = "Admin" });
        var login = await FinanceTests.Json(await Server.Client.PostAsJsonAsync("api/account/login", new { email, password = "Passw0rd!x" }), HttpStatusCode.OK);
        Admin = new HttpClient { BaseAddress = Server.BaseAddress, Timeout = TimeSpan.FromSeconds(60) };
        Admin.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.GetProperty("token").GetString());

        var school = await FinanceTests.Json(await Admin.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = "Hfin School", description = "d" } }), HttpStatusCode.Created);
        SchoolId = school.GetProperty("id").GetString();
        OrganizationId = school.GetProperty("organization_id").GetString();
        BookId = (await FinanceTests.Json(await Admin.GetAsync($"api/account_book/Organization/{OrganizationId}"), HttpStatusCode.OK)).GetProperty("id").GetString();
    }

    public async Task DisposeAsync()
    {
        Admin?.Dispose();
        await Server.DisposeAsync();
    }
}

[Collection("server")]
public class FinanceTests(ServerFixture _, FinanceServer own) : IClassFixture<FinanceServer>
{
    readonly HttpClient _admin = own.Admin;
    readonly string _organization = own.OrganizationId;
    readonly string _book = own.BookId;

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
        return body.Trim().StartsWith('[')
            ? [.. JsonDocument.Parse(body).RootElement.EnumerateArray().Select(e => e.Clone())]
            : [.. body.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(e => JsonDocument.Parse(e).RootElement.Clone())];
    }

    static string Id(JsonElement element) => element.GetProperty("id").GetString();

    static object Money(decimal value) => new { value, currency = "USD" };

    Task<HttpResponseMessage> Patch(string url, string path, object value) =>
        _admin.PatchAsync(url, new StringContent(JsonSerializer.Serialize(new[] { new { op = "replace", path, value } }), Encoding.UTF8, "application/json-patch+json"));

    async Task<string> NewInvoice(string name, decimal amount) =>
        Id(await Json(await _admin.PostAsJsonAsync("api/invoice", new { name, amount = Money(amount), due_on = "2026-10-01T00:00:00Z", account_book_id = _book }), HttpStatusCode.Created));

    async Task<JsonElement> Pay(string name, decimal amount, string invoiceId = null) =>
        await Json(await _admin.PostAsJsonAsync("api/payment", new { name, method = "Cash", account_book_id = _book, invoice_id = invoiceId, amount = Money(amount) }), HttpStatusCode.Created);

    [Fact]
    public async Task An_invoice_is_created_read_renamed_and_deleted()
    {
        var id = await NewInvoice("Hfin fee", 120);
        var invoice = await Json(await _admin.GetAsync($"api/invoice?id={id}"), HttpStatusCode.OK);
        Assert.Equal(120m, invoice.GetProperty("amount").GetProperty("value").GetDecimal());

        await Json(await Patch($"api/invoice?id={id}", "/name", "Hfin fee 2"), HttpStatusCode.OK);
        Assert.Equal("Hfin fee 2", (await Json(await _admin.GetAsync($"api/invoice?id={id}"), HttpStatusCode.OK)).GetProperty("name").GetString());
        // An object value (the amount) is applied too.
        await Json(await Patch($"api/invoice?id={id}", "/amount", Money(150)), HttpStatusCode.OK);
        Assert.Equal(150m, (await Json(await _admin.GetAsync($"api/invoice?id={id}"), HttpStatusCode.OK)).GetProperty("amount").GetProperty("value").GetDecimal());

        await Json(await _admin.DeleteAsync($"api/invoice?id={id}"), HttpStatusCode.OK);
        Assert.NotEqual(HttpStatusCode.OK, (await _admin.GetAsync($"api/invoice?id={id}")).StatusCode);
    }

    [Fact]
    public async Task A_payment_on_an_invoice_is_numbered_kept_in_the_staff_book_and_counted()
    {
        Assert.StartsWith("P", await (await _admin.GetAsync("api/payment/next_number")).Content.ReadAsStringAsync());
        var invoiceId = await NewInvoice("Hfin tuition", 1000);
        var payment = await Pay("Hfin tuition paid", 300, invoiceId);
        // The payment is taken into the cashier's own (staff) book, not the invoice's.
        Assert.NotEqual(_book, payment.GetProperty("account_book_id").GetString());

        var payments = await List($"api/payments?organization_id={_organization}");
        // The list holds the payments and the invoices, the payment under its invoice's name.
        Assert.Contains(payments, e => e.GetProperty("name").GetString() == "Hfin tuition" && e.GetProperty("amount").GetProperty("value").GetDecimal() == 300m);
        var byMethod = await List($"api/payment/by_method?organization_id={_organization}");
        Assert.Contains(byMethod, e => e.GetProperty("key").GetString() == "Cash");
        await List($"api/payment/recurring_revenue?organization_id={_organization}");
        await List($"api/payment/monthly_expected_collected?organization_id={_organization}");
        await Json(await _admin.GetAsync($"api/payment/labels?organizationId={_organization}"), HttpStatusCode.OK);
        // A payment outside a payment plan has no plan.
        Assert.Equal(HttpStatusCode.NoContent, (await _admin.GetAsync($"api/payment/invoice?id={Id(payment)}")).StatusCode);

        var rate = await Json(await _admin.GetAsync($"api/finance/collection_rate?organization_id={_organization}"), HttpStatusCode.OK);
        Assert.True(rate.GetProperty("paid").GetProperty("value").GetDecimal() >= 300);
    }

    [Fact]
    public async Task An_invoice_with_a_payment_cannot_be_deleted_until_the_payment_is()
    {
        var invoiceId = await NewInvoice("Hfin books", 80);
        var payment = await Pay("Hfin books paid", 80, invoiceId);

        await Json(await _admin.DeleteAsync($"api/invoice?id={invoiceId}"), HttpStatusCode.BadRequest);
        await Json(await _admin.DeleteAsync($"api/payment?id={Id(payment)}"), HttpStatusCode.OK);
        await Json(await _admin.DeleteAsync($"api/invoice?id={invoiceId}"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task A_transfer_to_a_book_the_cashier_can_write_is_approved_at_once_and_cannot_be_cancelled()
    {
        var payment = await Pay("Hfin cash in", 50);
        var staffBook = payment.GetProperty("account_book_id").GetString();

        var transfer = await Json(await _admin.PostAsJsonAsync("api/payment_transfer", new { source_id = staffBook, target_id = _book, items = new[] { Id(payment) } }), HttpStatusCode.Created);
        await Json(await _admin.PutAsync($"api/payment_transfer/approve?id={Id(transfer)}", null), HttpStatusCode.BadRequest);
        await Json(await _admin.PutAsync($"api/payment_transfer/cancel?id={Id(transfer)}", null), HttpStatusCode.BadRequest);
        await List($"api/payment_transfers?organization_id={_organization}");

        // A transfer must carry at least one payment of the source book.
        await Json(await _admin.PostAsJsonAsync("api/payment_transfer", new { source_id = staffBook, target_id = _book, items = Array.Empty<string>() }), HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task Account_books_are_read_by_id_by_entity_listed_and_set()
    {
        var book = await Json(await _admin.GetAsync($"api/account_book?id={_book}"), HttpStatusCode.OK);
        Assert.Equal(_book, Id(book));
        Assert.True(book.GetProperty("accepts_invoices").GetBoolean());

        var books = await List($"api/account_books?organization_id={_organization}&include_empty=true");
        Assert.Contains(books, e => Id(e) == _book);
        await Json(await _admin.GetAsync($"api/account_book/setting/Organization/{_organization}"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task A_bank_account_is_opened_with_its_book_read_renamed_and_listed()
    {
        var bank = await Json(await _admin.PostAsJsonAsync("api/bank_account", new { name = "Hfin Bank", bank_name = "Hfin", account_number = "123", organization_id = _organization, country_id = 1, initial_amount = 0 }), HttpStatusCode.Created);
        Assert.Equal("Hfin Bank", (await Json(await _admin.GetAsync($"api/bank_account?organizationId={Id(bank)}"), HttpStatusCode.OK)).GetProperty("name").GetString());

        await Json(await Patch($"api/bank_account?organizationId={Id(bank)}", "/name", "Hfin Bank 2"), HttpStatusCode.OK);
        Assert.Contains(await List("api/bank_accounts"), e => Id(e) == Id(bank) && e.GetProperty("name").GetString() == "Hfin Bank 2");
        Assert.Contains(await List("api/bank_account/banks"), e => e.GetProperty("key").GetString() == "Hfin Bank 2");
        // The bank account is opened with an account book of its own in the organization.
        Assert.Contains(await List($"api/account_books?organization_id={_organization}&include_empty=true"), e => e.GetProperty("name").GetString() == "Hfin Bank");
    }

    [Fact]
    public async Task The_analytics_answer_for_the_organization()
    {
        await Pay("Hfin analytics", 20, await NewInvoice("Hfin analytics fee", 40));
        var filter = $"organization_id={_organization}&school_id={own.SchoolId}";
        foreach (var route in new[] { "statement", "by_students", "registrations", "statements", "breakdown", "debtors", "debt_aging", "operational_alerts" })
            Assert.Equal(HttpStatusCode.OK, (await _admin.GetAsync($"api/finance/{route}?{filter}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _admin.GetAsync($"api/finance/enrolls_per_group?schoolId={own.SchoolId}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _admin.GetAsync($"api/finance/staff_per_year/3?schoolId={own.SchoolId}")).StatusCode);

        var balance = await Json(await _admin.GetAsync($"api/finance/balance?account_book_id={_book}"), HttpStatusCode.OK);
        Assert.Equal(_book, Id(balance));
        Assert.True(balance.GetProperty("paid").GetProperty("value").GetDecimal() >= 20);

        var overview = await Json(await _admin.GetAsync($"api/finance/overview?entity=Organization&entityId={_organization}"), HttpStatusCode.OK);
        Assert.True(overview.GetProperty("total").GetProperty("value").GetDecimal() >= 40);
    }

    async Task<string> Post(string url, object body) => Id(await Json(await _admin.PostAsJsonAsync(url, body), HttpStatusCode.Created));

    /// <summary>A group of the school with a campaign (September to June) and a student; returns their ids.</summary>
    async Task<(string Group, string Campaign, string Student)> GroupCampaignStudent()
    {
        var track = await Post("api/track", new { name = $"T {Guid.NewGuid():N}"[..10], school_id = own.SchoolId, education_system = new { name = "System", level_name = "Form", duration = 7, level = "CycleTwo", study_system = "PerModule", grading_system_id = "6" } });
        var group = await Post("api/group", new { name = $"G {Guid.NewGuid():N}"[..10], level = 1, capacity = 30, track_id = track });
        var section = await Post("api/section", new { name = $"S {Guid.NewGuid():N}"[..10], description = "d", organization_id = _organization });
        var campaign = await Post("api/campaign", new { name = $"C {Guid.NewGuid():N}"[..10], section_id = section, organization_id = _organization, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z" });
        var student = await Post("api/student", new { school_id = own.SchoolId, status = "Candidate", account = new { first_name = "Ada", last_name = "Fin", email = $"{Guid.NewGuid():N}@student.invalid" } });
        return (group, campaign, student);
    }

    [Fact]
    public async Task A_group_payment_plan_is_created_renamed_read_invoiced_to_its_student_and_deleted_once_empty()
    {
        var (group, campaign, student) = await GroupCampaignStudent();
        var plan = await Json(await _admin.PostAsJsonAsync("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Hfin tuition", description = "d", campaign_id = campaign } }), HttpStatusCode.Created);
        await Json(await Patch($"api/group_payment_plan?id={Id(plan)}", "/payment_plan/name", "Hfin tuition 2"), HttpStatusCode.OK);
        Assert.Equal("Hfin tuition 2", (await Json(await _admin.GetAsync($"api/group_payment_plan?id={Id(plan)}"), HttpStatusCode.OK)).GetProperty("payment_plan").GetProperty("name").GetString());
        Assert.Contains(await List($"api/group_payment_plans?group_id={group}"), e => Id(e) == Id(plan));

        var invoice = await Post("api/invoice", new { name = "Term 1", amount = Money(100), due_on = "2026-10-01T00:00:00Z", account_book_id = _book, payment_plan_id = plan.GetProperty("payment_plan_id").GetString() });
        await Post("api/enrollment", new { student_id = student, campaign_id = campaign, group_id = group, plan_id = Id(plan), status = "Accepted", description = "d" });
        var studentBook = (await Json(await _admin.GetAsync($"api/student?id={student}"), HttpStatusCode.OK)).GetProperty("account_book_id").ToString();
        var payment = await Post("api/payment", new { name = "t", method = "Cash", account_book_id = studentBook, invoice_id = invoice, amount = Money(30) });

        // The student's plan lists the plan's invoice with the student's payment on it, as does the payment's own plan.
        var invoices = Assert.Single(await List($"api/group_payment_plan/invoices?student_id={student}")).GetProperty("payment_plan").GetProperty("invoices");
        Assert.Equal(payment, Id(Assert.Single(Assert.Single(invoices.EnumerateArray(), e => Id(e) == invoice).GetProperty("installments").EnumerateArray())));
        Assert.Equal(Id(plan), Id(await Json(await _admin.GetAsync($"api/group_payment_plan/invoice?student_id={student}&payment_id={payment}"), HttpStatusCode.OK)));

        await Json(await _admin.DeleteAsync($"api/group_payment_plan?id={Id(plan)}"), HttpStatusCode.BadRequest);
        var empty = await Post("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Hfin books", description = "d", campaign_id = campaign } });
        await Json(await _admin.DeleteAsync($"api/group_payment_plan?id={empty}"), HttpStatusCode.OK);
    }

    [Fact]
    public async Task An_invoice_is_refused_outside_its_campaign_or_on_a_book_that_takes_no_invoices()
    {
        var (group, campaign, _) = await GroupCampaignStudent();
        var plan = (await Json(await _admin.PostAsJsonAsync("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Hfin late", description = "d", campaign_id = campaign } }), HttpStatusCode.Created)).GetProperty("payment_plan_id").GetString();
        var late = await Json(await _admin.PostAsJsonAsync("api/invoice", new { name = "Late", amount = Money(10), due_on = "2027-08-01T00:00:00Z", account_book_id = _book, payment_plan_id = plan }), HttpStatusCode.BadRequest);
        Assert.Equal("Invalid Due Date", late.GetProperty("title").GetString());

        // The cashier's (staff) book takes payments, not invoices.
        var staffBook = (await Pay("Hfin staff book", 5)).GetProperty("account_book_id").GetString();
        await Json(await _admin.PostAsJsonAsync("api/invoice", new { name = "Staff", amount = Money(10), due_on = "2026-10-01T00:00:00Z", account_book_id = staffBook }), HttpStatusCode.NotFound);
    }
}
