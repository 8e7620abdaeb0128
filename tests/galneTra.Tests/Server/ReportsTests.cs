/*
 * Drives the PDF reporting endpoints end to end against a server of this class's own. Two lazily
 * built data sets come first: EnrolledStudent creates one school with a single enrolled student,
 * and FilledSchool adds a second school with a graded track, a weekly lesson, two students' marks
 * and two part-paid invoices. Each is cached in a static field behind one shared semaphore, so
 * every test builds on the same records and the HTTP client that created them. Responses go
 * through AssertPdf, which checks the PDF's headers and bytes and opens it with PDFsharp, then
 * through Text, which runs pdftotext so tests can assert on the printed words and sums.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using PdfSharp.Pdf.IO;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// The PDF reports through api/reporting, on a server of their own: one principal adds a school, a student
/// and the student's enrollment (section, campaign, track, group and payment plan) once; each report is then generated for it.
/// </summary>
[Collection("server")]
public class ReportsTests(OwnServer own) : IClassFixture<OwnServer>
{
    /// <summary>
    /// Taken from the class fixture; only EnrolledStudent uses it, to sign in the principal, and
    /// every later request reuses that client.
    /// </summary>
    readonly ServerFixture server = own.Server;

    /// <summary>
    /// Count 1 makes it a mutex around both builders, so two tests starting together cannot create
    /// the data twice. SemaphoreSlim is not reentrant, which shapes the order of calls in
    /// FilledSchool.
    /// </summary>
    static readonly SemaphoreSlim Gate = new(1, 1);
    /// <summary>
    /// Static because xUnit makes a new instance of the class for each test. Null until the first
    /// EnrolledStudent call succeeds; if setup throws it stays null and the next call tries again.
    /// </summary>
    static (HttpClient Client, string StudentId, string SchoolId, string CampaignId, string GroupId)? _school;

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        // The body is read before the status check so that a failing assertion carries the
        // server's message.
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        // Returns the root of the parsed body; a body that is not JSON makes Parse throw, which
        // fails the test.
        return JsonDocument.Parse(text).RootElement;
    }

    /// <summary>
    /// GetProperty throws if the entry has no id, so a create call that answered without one fails
    /// right here.
    /// </summary>
    static string Id(JsonElement entry) => entry.GetProperty("id").GetString()!;

    /// <summary>A school with one student enrolled in a group of a campaign (the certificates name the group and campaign).</summary>
    async Task<(HttpClient Client, string StudentId, string SchoolId, string CampaignId, string GroupId)> EnrolledStudent()
    {
        await Gate.WaitAsync();
        try
        {
            // Later callers get the cached tuple, including the same signed-in client, so all
            // tests act as the one principal.
            if (_school is { } school) return school;
            // A fresh GUID address gives a new account on each run, so no earlier data belongs to
            // this principal.
            var client = await server.SignedInClient($"{Guid.NewGuid():N}@reports.invalid");
            // The response carries both the school id and the organization id; section and
            // campaign below are attached to the organization, the student and track to the
            // school.
            var created = await Json(await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = "Hrep School", description = "d" } }));
            var organizationId = created.GetProperty("organization_id").GetString();
            var student = await Json(await client.PostAsJsonAsync("api/student", new
            {
                school_id = Id(created), status = "Candidate",
                account = new { first_name = "Adalind", last_name = "Quentry", email = $"{Guid.NewGuid():N}@student.invalid" },
            }));
            // The section links the campaign and the group created next.
            var section = await Json(await client.PostAsJsonAsync("api/section", new { name = "Hrep Section", description = "d", organization_id = organizationId }));
            // The campaign's end date is what the identity card test checks the expiry against.
            var campaign = await Json(await client.PostAsJsonAsync("api/campaign", new
            {
                name = "2026-2027", section_id = Id(section), organization_id = organizationId,
                start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z",
            }));
            var track = await Json(await client.PostAsJsonAsync("api/track", new { name = "Sciences", school_id = Id(created) }));
            var group = await Json(await client.PostAsJsonAsync("api/group", new { name = "Grade 7B", section_id = Id(section), track_id = Id(track), level = 1, capacity = 30, description = "d" }));
            // The tuition reminder lists the plans the student is enrolled on.
            var plan = await Json(await client.PostAsJsonAsync("api/group_payment_plan", new { group_id = Id(group), payment_plan = new { name = "Tuition 2026", description = "d", campaign_id = Id(campaign) } }));
            // The track has no education system: the enrollment rule reads its study system as none.
            await Json(await client.PostAsJsonAsync("api/enrollment", new { student_id = Id(student), campaign_id = Id(campaign), group_id = Id(group), plan_id = Id(plan), status = "Accepted", description = "d" }));
            // Cached only after every create succeeded, so a half-built school is never handed
            // out.
            _school = (client, Id(student), Id(created), Id(campaign), Id(group));
            return _school.Value;
        }
        finally { Gate.Release(); }
    }

    /// <summary>A second school of the same principal, filled for the reports on marks, schedules and payments: a student
    /// enrolled on a track with a grading system, a term, a discipline with a weekly lesson and a mark, a plan invoice paid
    /// in part and an invoice of the student's own book paid in part.</summary>
    async Task<(HttpClient Client, string School, string Student, string Group, string Payment)> FilledSchool()
    {
        // Called before taking Gate: since EnrolledStudent takes and releases Gate itself, calling
        // it while holding Gate would wait forever. It also makes sure the shared signed-in client
        // exists.
        var (client, _, _, _, _) = await EnrolledStudent();
        await Gate.WaitAsync();
        try
        {
            // A second check under the gate, so a test that waited on another's setup returns its
            // result instead of building a third school.
            if (_filled is { } filled) return filled;
            // Local helpers over the shared client; Add keeps only the new record's id.
            async Task<JsonElement> Post(string url, object body) => await Json(await client.PostAsJsonAsync(url, body));
            async Task<string> Add(string url, object body) => Id(await Post(url, body));
            // The same client makes this school belong to the same principal as the first.
            var created = await Post("api/school", new { academy = "Academy", organization = new { name = "Hrep Marks School", description = "d" } });
            var (organization, school) = (created.GetProperty("organization_id").GetString(), Id(created));
            var student = await Add("api/student", new { school_id = school, status = "Candidate", account = new { first_name = "Belisar", last_name = "Okwuosa", email = $"{Guid.NewGuid():N}@student.invalid" } });
            var section = await Add("api/section", new { name = "Marks Section", description = "d", organization_id = organization });
            var campaign = await Add("api/campaign", new { name = "2026-2027", section_id = section, organization_id = organization, start_on = "2026-09-01T00:00:00Z", ends_on = "2027-06-30T00:00:00Z" });
            // The term spans September to December 2026, so the December lessons and their marks
            // fall inside it.
            await Add("api/term", new { name = "First term", weight = 1, campaign_id = campaign, start_on = "2026-09-01T00:00:00Z", ends_on = "2026-12-31T00:00:00Z" });
            // The endpoint answers with one JSON object a line; each non-empty line is parsed and
            // the first system with max 20 is taken. If none has that maximum, First throws and
            // setup fails.
            var grading = (await client.GetStringAsync("api/grading_systems")).Split('\n', StringSplitOptions.RemoveEmptyEntries)
                .Select(e => JsonDocument.Parse(e).RootElement).First(e => e.GetProperty("max").GetDouble() == 20);
            // Unlike the first school's track, this one carries an education system, linking the
            // grading system picked above.
            var track = await Add("api/track", new { name = "Sciences", school_id = school, education_system = new { name = "General", grading_system_id = Id(grading), study_system = "PerClass" } });
            var group = await Add("api/group", new { name = "Grade 8C", section_id = section, track_id = track, level = 1, capacity = 30, description = "d" });
            var plan = await Add("api/group_payment_plan", new { group_id = group, payment_plan = new { name = "Tuition 2026", description = "d", campaign_id = campaign } });
            await Add("api/enrollment", new { student_id = student, campaign_id = campaign, group_id = group, plan_id = plan, status = "Accepted", description = "d" });
            // The single course has weight 2, the coefficient the Classic report card applies to
            // the mark (15.25 × 2 = 30.50).
            var discipline = await Add("api/discipline", new { name = "Quantum Botany", sessions_per_week = 3, group_id = group, courses = new[] { new { name = "Quantum Botany", weight = 2, group_id = group } } });
            var activity = await Add("api/activity", new { name = "Written exam", school_id = school });
            // A weekly Monday rule from 14 to 31 December, 08:00 to 10:00; the timetable test
            // looks for the Monday and the 08:00 start.
            var schedule = await Add("api/schedule", new { discipline_id = discipline, activity_id = activity, r_rule = new { freq = "Weekly", by_day = new[] { "Monday" }, start_on = "2026-12-14T00:00:00Z", ends_on = "2026-12-31T00:00:00Z", start_at = "2026-12-14T08:00:00Z", ends_at = "2026-12-14T10:00:00Z" } });
            // The student's only mark; the report card tests look for 15.25.
            await Add("api/mark", new { schedule_id = schedule, student_id = student, score = 15.25 });
            // A classmate's mark, which the first student's report card must not show.
            var classmate = await Add("api/student", new { school_id = school, status = "Candidate", account = new { first_name = "Corvin", last_name = "Thale", email = $"{Guid.NewGuid():N}@student.invalid" } });
            // The classmate joins the same group and campaign without a plan, so the group's
            // report card zip holds two PDFs.
            await Add("api/enrollment", new { student_id = classmate, campaign_id = campaign, group_id = group, status = "Accepted", description = "d" });
            await Add("api/mark", new { schedule_id = schedule, student_id = classmate, score = 9.75 });

            // GetRawText with Trim('"') yields the bare id whether the property is sent as a JSON
            // string or a number.
            var book = (await Json(await client.GetAsync($"api/student?id={student}"))).GetProperty("account_book_id").GetRawText().Trim('"');
            // The invoice below needs the plan's own payment plan id, not the group payment plan
            // id.
            var paymentPlan = (await Json(await client.GetAsync($"api/group_payment_plan?id={plan}"))).GetProperty("payment_plan_id").GetString();
            // Every amount is sent as a value with a USD currency; the reports print these as
            // dollar sums.
            object Money(decimal value) => new { value, currency = "USD" };
            // A plan invoice stands on the organization's book; paying it for the student makes the student's copy.
            var tuition = await Add("api/invoice", new { name = "Tuition October", amount = Money(350), due_on = "2026-10-01T00:00:00Z", account_book_id = book, payment_plan_id = paymentPlan });
            // 120 paid of 350 leaves 230, the sum the receipt and tuition reminder tests look for.
            // This payment's id is returned for the receipt test.
            var payment = await Add("api/payment", new { name = "First instalment", method = "Cash", account_book_id = book, invoice_id = tuition, amount = Money(120) });
            // No payment plan id, so this invoice belongs to the student's own book; 30 paid of 80
            // leaves 50.
            var library = await Add("api/invoice", new { name = "Library fee", amount = Money(80), due_on = "2026-10-01T00:00:00Z", account_book_id = book });
            await Add("api/payment", new { name = "Library part", method = "Cash", account_book_id = book, invoice_id = library, amount = Money(30) });
            // Cached only after the last payment, as with _school.
            _filled = (client, school, student, group, payment);
            return _filled.Value;
        }
        finally { Gate.Release(); }
    }

    /// <summary>
    /// Same caching rules as _school: static, null until FilledSchool completes, read and written
    /// only while Gate is held.
    /// </summary>
    static (HttpClient, string, string, string, string)? _filled;

    /// <summary>The text of a PDF as poppler's pdftotext reads it.</summary>
    static string Text(byte[] pdf)
    {
        // pdftotext reads a path, so the bytes go through a temporary file.
        var file = Path.GetTempFileName();
        File.WriteAllBytes(file, pdf);
        // -layout keeps the page's columns on one line, which lets assertions match a label next
        // to its value; "-" sends the text to standard output.
        using var process = Process.Start(new ProcessStartInfo("pdftotext", ["-layout", file, "-"]) { RedirectStandardOutput = true })!;
        // Output is read to the end before WaitForExit; waiting first could block once the output
        // pipe fills.
        var text = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        File.Delete(file);
        return text;
    }

    /// <summary>Asserts a PDF came back (media type, %PDF header) that PDFsharp opens with at least one page; returns its text.</summary>
    static async Task<string> AssertPdf(HttpResponseMessage response)
    {
        var bytes = await response.Content.ReadAsByteArrayAsync();
        // The body is decoded as UTF-8 only for the failure message, since an error response is
        // text rather than PDF.
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {Encoding.UTF8.GetString(bytes)}");
        Assert.Equal("application/pdf", response.Content.Headers.ContentType?.MediaType);
        // The first four bytes must be the PDF signature, whatever the Content-Type says.
        Assert.Equal("%PDF", Encoding.ASCII.GetString(bytes, 0, 4));
        // Import mode parses the whole file, so a truncated or malformed PDF throws here.
        using var document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import);
        Assert.True(document.PageCount > 0);
        return Text(bytes);
    }

    [Fact]
    public async Task The_eleven_reports_are_listed_and_described_by_number()
    {
        var (client, _, _, _, _) = await EnrolledStudent();
        var reports = await Json(await client.GetAsync("api/reportings"));
        // The listing must hold exactly 11 entries; adding or removing a report changes this
        // count.
        Assert.Equal(11, reports.GetArrayLength());

        // The number is asked in lower case and comes back in its own case, so the lookup ignores
        // case.
        var card = await Json(await client.GetAsync("api/reporting/student.identitycard"));
        Assert.Equal("Student.IdentityCard", card.GetProperty("number").GetString());
        Assert.Contains("Model 01", card.GetProperty("supported_models").EnumerateArray().Select(e => e.GetString()));
        // An unknown report number answers 404 rather than an empty description.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/No.Such.Report")).StatusCode);
    }

    /// <summary>
    /// Each number runs as its own test against the first school's enrolled student.
    /// </summary>
    [Theory]
    [InlineData("Certificate.Attendance")]
    [InlineData("Certificate.AllFeesPaid")]
    [InlineData("Finance.StudentAccountStatement")]
    public async Task A_student_report_is_a_pdf(string number)
    {
        var (client, studentId, _, _, _) = await EnrolledStudent();
        await AssertPdf(await client.GetAsync($"api/reporting/generate/{number}?student_id={studentId}&format=Pdf"));
    }

    [Fact]
    public async Task An_identity_card_is_a_pdf()
    {
        var (client, studentId, _, _, _) = await EnrolledStudent();
        // search carries the model name; %20 is the encoded space in "Model 01".
        var text = await AssertPdf(await client.GetAsync($"api/reporting/generate/Student.IdentityCard?entity=Student&entity_id={studentId}&search=Model%2001&format=Pdf"));
        // The card runs to three days after the enrollment's campaign ends (2027-06-30).
        Assert.Contains("Card expiration date Jul 2027", text);
        // The model is named in any letter case, as the reporting controller takes it.
        await AssertPdf(await client.GetAsync($"api/reporting/generate/Student.IdentityCard?entity=Student&entity_id={studentId}&search=model%2001&format=Pdf"));
    }

    [Fact]
    public async Task A_report_without_its_student_or_with_an_unknown_model_is_refused()
    {
        var (client, studentId, _, _, _) = await EnrolledStudent();
        // 999999 is used as a student id that no created record has, so the lookup fails with 404.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/generate/Certificate.Attendance?student_id=999999&format=Pdf")).StatusCode);
        // The identity card takes its students from the entity id; without the entity it is a bad request.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/reporting/generate/Student.IdentityCard?format=Pdf")).StatusCode);
        // A model the card does not support is a bad request, not a not found; no format is sent
        // here.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/reporting/generate/Student.IdentityCard?entity=Student&entity_id={studentId}&search=Model%2099")).StatusCode);
        // An unknown group gives 404 for the group's report cards.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/generate/Student.ReportCard?group_id=999999&format=Pdf")).StatusCode);
    }

    [Fact]
    public async Task The_signed_in_students_certificates_of_completion_and_deregistration_are_pdfs()
    {
        var (client, _, schoolId, campaignId, groupId) = await EnrolledStudent();
        // A student added without an account is the signed-in account's own student record, which these two certificates are for.
        var own = await Json(await client.PostAsJsonAsync("api/student", new { school_id = schoolId, status = "Candidate" }));
        var enrollment = await Json(await client.PostAsJsonAsync("api/enrollment", new { student_id = Id(own), campaign_id = campaignId, group_id = groupId, status = "Accepted", description = "d" }));
        // No student id is sent: the certificate is found from the signed-in account's own student
        // record.
        await AssertPdf(await client.GetAsync("api/reporting/generate/Certificate.Completion?format=Pdf"));

        // De-registration needs the newest enrollment withdrawn (the report's First finds none: not found).
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/generate/Certificate.Deregistration?format=Pdf")).StatusCode);
        // A JSON Patch document replacing only the status, with the media type for that format.
        var withdraw = new StringContent("""[{"op":"replace","path":"/status","value":"Withdrawn"}]""", Encoding.UTF8, "application/json-patch+json");
        Assert.True((await client.PatchAsync($"api/enrollment?id={Id(enrollment)}", withdraw)).IsSuccessStatusCode);
        await AssertPdf(await client.GetAsync("api/reporting/generate/Certificate.Deregistration?format=Pdf"));
    }

    [Fact]
    public async Task Report_cards_of_a_group_are_a_zip_of_one_pdf_a_student_with_its_own_marks_in_both_models()
    {
        var (client, _, _, group, _) = await FilledSchool();
        foreach (var model in new[] { "Simple", "Classic" })
        {
            var response = await client.GetAsync($"api/reporting/generate/Student.ReportCard?group_id={group}&search={model}&format=Pdf");
            Assert.Equal("application/zip", response.Content.Headers.ContentType?.MediaType);
            using var zip = new ZipArchive(await response.Content.ReadAsStreamAsync());
            // One PDF for each student enrolled in the group: the first student and the classmate.
            Assert.Equal(2, zip.Entries.Count);
            var texts = new List<string>();
            foreach (var file in zip.Entries)
            {
                using var entry = new MemoryStream();
                await file.Open().CopyToAsync(entry);
                texts.Add(Text(entry.ToArray()));
            }
            // Assert.Single with a predicate also fails if the student's name appears in both
            // files, so each card holds one student only.
            var text = Assert.Single(texts, e => e.Contains("Belisar Okwuosa"));
            Assert.Contains("Quantum Botany", text);
            Assert.Contains("15.25", text);
            Assert.DoesNotContain("9.75", text);
            // The Classic model weighs the mark by its course (coefficient 2).
            if (model == "Classic") Assert.Contains("30.50", text);
            // The classmate's card shows its own 9.75, confirming the marks were kept apart rather
            // than dropped.
            Assert.Contains("9.75", Assert.Single(texts, e => e.Contains("Corvin Thale")));
        }
        // A model named in other letter case is that model: the Classic card weighs the mark (30.50).
        using var classic = new ZipArchive(await (await client.GetAsync($"api/reporting/generate/Student.ReportCard?group_id={group}&search=classic&format=Pdf")).Content.ReadAsStreamAsync());
        // Each entry is copied and read synchronously; at least one card must carry the weighted
        // 30.50.
        Assert.Contains(classic.Entries, file => { using var entry = new MemoryStream(); file.Open().CopyTo(entry); return Text(entry.ToArray()).Contains("30.50"); });
    }

    [Fact]
    public async Task A_groups_weekly_timetable_shows_its_lessons()
    {
        var (client, _, _, group, _) = await FilledSchool();
        // start_on is Wednesday 16 December 2026; the test expects the timetable for that week to
        // show the Monday lesson on the 14th.
        var text = await AssertPdf(await client.GetAsync($"api/reporting/generate/Timetable?entity=Group&entity_id={group}&start_on=2026-12-16&format=Pdf"));
        Assert.Contains("WEEKLY TIMETABLE", text);
        // The heading joins the track name and the group name.
        Assert.Contains("Sciences - Grade 8C", text);
        Assert.Contains("Monday", text);
        Assert.Contains("Quantum Botany", text);
        Assert.Contains("08:00", text);
    }

    [Fact]
    public async Task A_payment_receipt_shows_the_plan_invoice_what_was_paid_and_what_is_left()
    {
        var (client, school, student, _, payment) = await FilledSchool();
        // The receipt is asked for the payment made against the tuition invoice in FilledSchool.
        var text = await AssertPdf(await client.GetAsync($"api/reporting/generate/Invoice.Receipt?entity=Student&student_id={student}&payment_id={payment}&school_id={school}&format=Pdf"));
        Assert.Contains("Belisar Okwuosa", text);
        // The invoice name "Tuition October" is printed in upper case.
        Assert.Contains("TUITION OCTOBER", text);
        Assert.Contains("$120.00", text);
        // 350 invoiced − 120 paid = 230 still owed.
        Assert.Contains("$230.00", text);
    }

    [Fact]
    public async Task Students_in_arrear_list_the_schools_invoices_left_unpaid()
    {
        var (client, school, _, _, _) = await FilledSchool();
        var text = await AssertPdf(await client.GetAsync($"api/reporting/generate/Finance.StudentsInArrear?school_id={school}&format=Pdf"));
        Assert.Contains("Hrep Marks School", text);
        // The library fee is still part unpaid and must be listed.
        Assert.Contains("Library fee", text);
        // 80 invoiced − 30 paid = 50 left.
        Assert.Contains("$50.00", text);
        // 30 ÷ 80 = 0.375, printed as 37.500%.
        Assert.Contains("37.500%", text);
    }

    [Fact]
    public async Task A_tuition_reminder_lists_what_is_still_owed_and_none_is_made_without_dues()
    {
        var (client, _, student, _, _) = await FilledSchool();
        var text = await AssertPdf(await client.GetAsync($"api/reporting/generate/Certificate.TuitionReminder?student_id={student}&format=Pdf"));
        // The reminder names the plan the student is enrolled on.
        Assert.Contains("Tuition 2026", text);
        // The same 230 left on the tuition invoice.
        Assert.Contains("$230.00", text);
        // The first school's student is enrolled on a plan without invoices: nothing is owed.
        var (other, owesNothing, _, _, _) = await EnrolledStudent();
        // A student with nothing owed gets a bad request instead of an empty reminder.
        Assert.Equal(HttpStatusCode.BadRequest, (await other.GetAsync($"api/reporting/generate/Certificate.TuitionReminder?student_id={owesNothing}&format=Pdf")).StatusCode);
    }
}
