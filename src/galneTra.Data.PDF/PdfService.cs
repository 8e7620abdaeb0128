/*
 * Turns a document definition into a PDF download, taking content from From and setting name
 * headers before returning the file result.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.API;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.Data.PDF;

public partial class PdfService(Factory factory) : BaseAPI<DocumentDefinition, PdfService>(factory)
{
    public async Task<IActionResult> FileResult(ControllerBase controller, DocumentDefinition document)
    {
        var stream = From(document);
        // Add throws if x-filename is already present, so this can run only once per response.
        controller.HttpContext.Response.Headers.Add("x-filename", System.Text.Encoding.UTF8.GetByteCount(document.Name) == document.Name.Length ? document.Name : System.Uri.EscapeDataString(document.Name));
        controller.HttpContext.Response.Headers.Add("Access-Control-Expose-Headers", "x-filename");
        // UrlEncode turns spaces into plus signs, so "My Report.pdf" becomes My+Report.pdf.
        controller.Response.Headers["Content-Disposition"] = $"attachment; filename=\"{System.Net.WebUtility.UrlEncode(document.Name)}\"";
        return controller.File(stream, "application/pdf", document.Name);
    }
}
