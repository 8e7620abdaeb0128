using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using PdfSharp.Pdf.IO;
using Xunit;

namespace galneTra.Tests.Server;

/// <summary>
/// The PDF reports through api/reporting (issue 11), on a server of their own: one principal adds a school, a student
/// and the student's enrollment (section, campaign, track, group and payment plan) once; each report is then generated for it.
/// </summary>
[Collection("server")]
public class ReportsTests(OwnServer own) : IClassFixture<OwnServer>
{
    readonly ServerFixture server = own.Server;

    static readonly SemaphoreSlim Gate = new(1, 1);
    static (HttpClient Client, string StudentId, string SchoolId, string CampaignId, string GroupId)? _school;

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {text}");
        return JsonDocument.Parse(text).RootElement;
    }

    static string Id(JsonElement entry) => entry.GetProperty("id").GetString()!;

    /// <summary>A school with one student enrolled in a group of a campaign (the certificates name the group and campaign).</summary>
    async Task<(HttpClient Client, string StudentId, string SchoolId, string CampaignId, string GroupId)> EnrolledStudent()
    {
        await Gate.WaitAsync();
        try
        {
            if (_school is { } school) return school;
            var client = await server.SignedInClient($"{Guid.NewGuid():N}@reports.invalid");
            var created = await Json(await client.PostAsJsonAsync("api/school", new { academy = "Academy", organization = new { name = "Hrep School", description = "d" } }));
            var organizationId = created.GetProperty("organization_id").GetString();
            var student = await Json(await client.PostAsJsonAsync("api/student", new
            {
                school_id = Id(created), status = "Candidate",
                account = new { first_name = "Adalind", last_name = "Quentry", email = $"{Guid.NewGuid():N}@student.invalid" },
            }));
            var section = await Json(await client.PostAsJsonAsync("api/section", new { name = "Hrep Section", description = "d", organization_id = organizationId }));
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
            _school = (client, Id(student), Id(created), Id(campaign), Id(group));
            return _school.Value;
        }
        finally { Gate.Release(); }
    }

    /// <summary>Asserts a PDF came back (media type, %PDF header) that PDFsharp opens with at least one page.</summary>
    static async Task AssertPdf(HttpResponseMessage response)
    {
        var bytes = await response.Content.ReadAsByteArrayAsync();
        Assert.True(response.IsSuccessStatusCode, $"{(int)response.StatusCode} {Encoding.UTF8.GetString(bytes)}");
        Assert.Equal("application/pdf", response.Content.Headers.ContentType?.MediaType);
        Assert.Equal("%PDF", Encoding.ASCII.GetString(bytes, 0, 4));
        using var document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import);
        Assert.True(document.PageCount > 0);
    }

    [Fact]
    public async Task The_eleven_reports_are_listed_and_described_by_number()
    {
        var (client, _, _, _, _) = await EnrolledStudent();
        var reports = await Json(await client.GetAsync("api/reportings"));
        Assert.Equal(11, reports.GetArrayLength());

        var card = await Json(await client.GetAsync("api/reporting/student.identitycard"));
        Assert.Equal("Student.IdentityCard", card.GetProperty("number").GetString());
        Assert.Contains("Model 01", card.GetProperty("supported_models").EnumerateArray().Select(e => e.GetString()));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/No.Such.Report")).StatusCode);
    }

    [Theory]
    [InlineData("Certificate.Attendance")]
    [InlineData("Certificate.AllFeesPaid")]
    [InlineData("Finance.StudentAccountStatement")]
    [InlineData("Certificate.TuitionReminder")]
    public async Task A_student_report_is_a_pdf(string number)
    {
        var (client, studentId, _, _, _) = await EnrolledStudent();
        await AssertPdf(await client.GetAsync($"api/reporting/generate/{number}?student_id={studentId}&format=Pdf"));
    }

    [Fact]
    public async Task An_identity_card_is_a_pdf()
    {
        var (client, studentId, _, _, _) = await EnrolledStudent();
        await AssertPdf(await client.GetAsync($"api/reporting/generate/Student.IdentityCard?entity=Student&entity_id={studentId}&search=Model%2001&format=Pdf"));
    }

    [Fact]
    public async Task A_report_without_its_student_or_with_an_unknown_model_is_refused()
    {
        var (client, studentId, _, _, _) = await EnrolledStudent();
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/generate/Certificate.Attendance?student_id=999999&format=Pdf")).StatusCode);
        // The identity card takes its students from the entity id; without the entity it is a bad request.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/reporting/generate/Student.IdentityCard?format=Pdf")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/reporting/generate/Student.IdentityCard?entity=Student&entity_id={studentId}&search=Model%2099")).StatusCode);
    }

    [Fact]
    public async Task The_signed_in_students_certificates_of_completion_and_deregistration_are_pdfs()
    {
        var (client, _, schoolId, campaignId, groupId) = await EnrolledStudent();
        // A student added without an account is the signed-in account's own student record, which these two certificates are for.
        var own = await Json(await client.PostAsJsonAsync("api/student", new { school_id = schoolId, status = "Candidate" }));
        var enrollment = await Json(await client.PostAsJsonAsync("api/enrollment", new { student_id = Id(own), campaign_id = campaignId, group_id = groupId, status = "Accepted", description = "d" }));
        await AssertPdf(await client.GetAsync("api/reporting/generate/Certificate.Completion?format=Pdf"));

        // De-registration needs the newest enrollment withdrawn (the report's First finds none: not found).
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/reporting/generate/Certificate.Deregistration?format=Pdf")).StatusCode);
        var withdraw = new StringContent("""[{"op":"replace","path":"/status","value":"Withdrawn"}]""", Encoding.UTF8, "application/json-patch+json");
        Assert.True((await client.PatchAsync($"api/enrollment?id={Id(enrollment)}", withdraw)).IsSuccessStatusCode);
        await AssertPdf(await client.GetAsync("api/reporting/generate/Certificate.Deregistration?format=Pdf"));
    }
}
