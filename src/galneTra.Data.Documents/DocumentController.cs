/*
 * Exposes document definitions through the generic API controller. Adding a definition requires
 * the owner's student record in that school and the caller's access to the school, and
 * auto-approves when the caller can write. The PDF actions either check read access to a stored
 * document or render caller-supplied HTML as a downloadable PDF.
 */
using galneTra.Data.PDF;
using galneTra.Platform.API;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.FileSystems.Documents;
using galneTra.Platform.ViewModels.FileSystems.Documents.Forms;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Data.Documents;

public class DocumentController : ApiController<DocumentDefinition, DocumentDefinitionModel, CreateDocumentDefinitionForm, UpdateDocumentDefinitionForm, DocumentController>
{
    private readonly DocumentsService _documents;

    private readonly PdfService _pdf;

    public DocumentController(PdfService pdf, DocumentsService documents, Factory factory) : base(factory)
    {
        _pdf = pdf;

        _documents = documents;
    }

    public Task<IActionResult> Add(CreateDocumentDefinitionForm form, CancellationToken token)
    {
        // The callback receives the new entry and looks up the student whose account is the
        // entry's owner in the entry's school, then ensures the caller's access to that school
        // before any approval fields are set.
        return AddAsync(form, async entry =>
        {
            var student = await _repository
                .Of<Platform.Models.Schools.Student>(true)
                .FirstAsync(e => e.AccountId == entry.OwnerId && e.SchoolId == entry.SchoolId, token);

            await _authz.Ensure(student.SchoolId, token);

            // auto approve documents if the person has write permissions
            if (await CanWrite(entry))
            {
                entry.ApprovedBy = _account.Id;

                entry.ApprovedOn = DateTimeOffset.UtcNow;
            }

            return Ok();
        });
    }

    public async Task<IActionResult> Pdf(Id id, CancellationToken token)
    {
        var document = await _repository
            .OfRoot<DocumentDefinition>()
            .FirstAsync(e => e.Id == id, token);

        var student = await _repository
            .Of<Platform.Models.Schools.Student>(true)
            .FirstAsync(e => e.AccountId == document.OwnerId && e.SchoolId == document.SchoolId, token);

        // Access is checked against both the owner's account and the school, then against the
        // document itself; success returns an empty Ok.
        await _authz.Ensure(new[] { student.AccountId!.Value, student.SchoolId! }, token);

        await AssertCanRead(document, token);

        return Ok();
    }

    public async Task<IActionResult> Pdf(string filename, string html)
    {
        var memory = _pdf.FromHtml(html);

        // The raw name is sent only when its UTF-8 byte count equals its length, meaning all
        // ASCII: "report.pdf" is 10 bytes for 10 chars, while "résumé.pdf" is 12 bytes for 10
        // chars and gets percent-escaped.
        Response.HttpContext.Response.Headers.Add("x-filename", System.Text.Encoding.UTF8.GetByteCount(filename) == filename.Length ? filename : System.Uri.EscapeDataString(filename));

        // Lets scripts on another origin read the custom x-filename header.
        Response.HttpContext.Response.Headers.Add("Access-Control-Expose-Headers", "x-filename");

        Response.Headers["Content-Disposition"] = "attachment; filename=\"" + System.Net.WebUtility.UrlEncode(filename) + "\"";

        return File(memory, "application/pdf", filename);
    }
}
