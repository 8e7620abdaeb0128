/*
 * The rendering half of PdfService: lays a document definition (header, body, footer texts) or an
 * HTML text out on A4 pages and returns the PDF bytes as a stream positioned at its start.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using galneTra.Platform.Models.FileSystems;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Data.PDF;

public partial class PdfService
{
    public Stream From(DocumentDefinition document) => Render(document.Name, document.Header, document.Body, document.Footer);

    /// <summary>
    /// Tags are dropped and block ends (br, p, div, li, tr, headings) become line breaks.
    /// </summary>
    public Stream FromHtml(string html)
    {
        var text = Regex.Replace(html ?? "", @"<(br|/p|/div|/li|/tr|/h[1-6])\b[^>]*>", "\n", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, @"<[^>]+>", "");
        return Render(null, null, WebUtility.HtmlDecode(text), null);
    }

    private static Stream Render(string? title, string? header, string? body, string? footer)
    {
        var stream = new MemoryStream();
        new TextDocument(title, header, body, footer).GeneratePdf(stream);
        stream.Position = 0;
        return stream;
    }

    private sealed class TextDocument(string? title, string? header, string? body, string? footer) : IDocument
    {
        public DocumentMetadata GetMetadata() => new() { Title = title };

        public void Compose(IDocumentContainer container) => container.Page(page =>
        {
            page.Margin(40);
            page.Header().Text(header ?? "");
            page.Content().PaddingVertical(10).Text(body ?? "");
            page.Footer().Text(footer ?? "");
        });
    }
}
