// Stand-in for the QuestPDF package: lays a document's pages out with PDFsharp, adding pages while the content
// goes on (header and footer on each). Page images are the PDF rasterised by PDFtoImage (PDFium); the XPS output
// is an XPS package whose pages are those images, since no XPS writer runs here.
using System.Buffers.Binary;
using System.Globalization;
using System.IO.Compression;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PDFtoImage;
using QuestPDF.Drawing.Exceptions;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using SkiaSharp;

namespace QuestPDF.Drawing;

internal sealed class DocumentContainer : IDocumentContainer
{
    public readonly List<PageDescriptor> Pages = [];

    public void Page(Action<PageDescriptor> handler)
    {
        var page = new PageDescriptor();
        handler(page);
        Pages.Add(page);
    }
}

internal static class Renderer
{
    private const int MaxPages = 10000;

    public static PdfDocument Pdf(IDocument document)
    {
        var container = new DocumentContainer();
        document.Compose(container);
        var pdf = new PdfDocument();
        var meta = document.GetMetadata();
        pdf.Info.Title = meta.Title ?? "";
        pdf.Info.Subject = meta.Subject ?? "";
        pdf.Info.Keywords = meta.Keywords ?? "";
        pdf.Info.Author = meta.Author ?? "";
        pdf.Info.Creator = meta.Creator ?? "";
        pdf.Info.CreationDate = meta.CreationDate.LocalDateTime;
        pdf.Info.ModificationDate = meta.ModifiedDate.LocalDateTime;
        var c = new Ctx();
        foreach (var page in container.Pages)
            Draw(c, pdf, page);
        return pdf;
    }

    private static void Draw(Ctx c, PdfDocument pdf, PageDescriptor page)
    {
        var style = page.Style?.Invoke(TextStyle.Default) ?? TextStyle.Default;
        foreach (var part in new[] { page.Head, page.Body, page.Foot })
            part.Resolve(style);
        float m = page.M, w = page.W - 2 * m, h = page.H - 2 * m;
        while (true)
        {
            if (pdf.PageCount >= MaxPages)
                throw new DocumentLayoutException($"The document goes on past {MaxPages} pages.");
            var pdfPage = pdf.AddPage();
            pdfPage.Width = XUnit.FromPoint(page.W);
            pdfPage.Height = XUnit.FromPoint(page.H);
            using var g = XGraphics.FromPdfPage(pdfPage);
            (c.G, c.Page) = (g, pdfPage);
            var head = page.Head.Measure(c, w, h);
            var foot = page.Foot.Measure(c, w, h - head.H);
            if (head.Fit != Fit.Full || foot.Fit != Fit.Full)
                throw new DocumentLayoutException("The page header and footer do not fit on the page.");
            var bodyH = h - head.H - foot.H;
            var body = page.Body.Measure(c, w, bodyH);
            if (body.Fit == Fit.Wrap)
                throw new DocumentLayoutException($"Content on page {pdf.PageCount} does not fit in the {w:0.#} x {bodyH:0.#} points left for it.");
            page.Head.Draw(c, m, m, w, head.H);
            page.Body.Draw(c, m, m + head.H, w, bodyH);
            page.Foot.Draw(c, m, m + h - foot.H, w, foot.H);
            if (body.Fit == Fit.Full)
                return;
        }
    }

    // PDFsharp reads JPEG, PNG and BMP; other formats are turned into PNG with SkiaSharp first.
    public static XImage Image(Ctx c, byte[] data)
    {
        if (c.Images.TryGetValue(data, out var image))
            return image;
        // Images go into the PDF as PDFsharp reads them, and
        // DocumentSettings.ImageCompressionQuality is never consulted here, unlike QuestPDF, which
        // compresses the images it embeds to that quality.
        try
        {
            image = XImage.FromStream(new MemoryStream(data));
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            using var bitmap = SKBitmap.Decode(data) ?? throw new ArgumentException("The image data is not in a known format.", e);
            using var png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            image = XImage.FromStream(new MemoryStream(png.ToArray()));
        }
        return c.Images[data] = image;
    }

    public static List<byte[]> Images(IDocument document)
    {
        using var pdf = new MemoryStream();
        document.GeneratePdf(pdf);
        var options = new RenderOptions { Dpi = DocumentSettings.Default.ImageRasterDpi, BackgroundColor = SKColors.White };
        var pages = new List<byte[]>();
        foreach (var bitmap in Conversion.ToImages(pdf.ToArray(), options: options))
        {
            using (bitmap)
            using (var png = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                pages.Add(png.ToArray());
        }
        return pages;
    }

    // An XPS package (OPC zip) with one fixed page per page image, each filled by its PNG.
    public static void Xps(IDocument document, Stream stream)
    {
        const string ns = "http://schemas.microsoft.com/xps/2005/06";
        const string rels = "http://schemas.openxmlformats.org/package/2006/relationships";
        var dpi = DocumentSettings.Default.ImageRasterDpi;
        var pages = Images(document);
        using var zip = new ZipArchive(stream, ZipArchiveMode.Create, true);
        void Put(string name, string text)
        {
            using var writer = new StreamWriter(zip.CreateEntry(name).Open());
            writer.Write(text);
        }
        Put("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
            + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
            + "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
            + "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
            + "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/>"
            + "<Default Extension=\"png\" ContentType=\"image/png\"/></Types>");
        Put("_rels/.rels", $"<Relationships xmlns=\"{rels}\"><Relationship Id=\"R0\" "
            + $"Type=\"{ns}/fixedrepresentation\" Target=\"/FixedDocSeq.fdseq\"/></Relationships>");
        Put("FixedDocSeq.fdseq", $"<FixedDocumentSequence xmlns=\"{ns}\"><DocumentReference Source=\"/Documents/1/FixedDoc.fdoc\"/></FixedDocumentSequence>");
        Put("Documents/1/FixedDoc.fdoc", $"<FixedDocument xmlns=\"{ns}\">"
            + string.Concat(pages.Select((_, i) => $"<PageContent Source=\"/Documents/1/Pages/{i + 1}.fpage\"/>")) + "</FixedDocument>");
        for (var i = 1; i <= pages.Count; i++)
        {
            var png = pages[i - 1];
            int px = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), py = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20));
            var (w, h) = ((px * 96.0 / dpi).ToString(CultureInfo.InvariantCulture), (py * 96.0 / dpi).ToString(CultureInfo.InvariantCulture));
            using (var entry = zip.CreateEntry($"Documents/1/Resources/{i}.png").Open())
                entry.Write(png);
            Put($"Documents/1/Pages/{i}.fpage",
                $"<FixedPage xmlns=\"{ns}\" xml:lang=\"und\" Width=\"{w}\" Height=\"{h}\"><Path Data=\"M 0,0 L {w},0 {w},{h} 0,{h} Z\"><Path.Fill>"
                + $"<ImageBrush ImageSource=\"/Documents/1/Resources/{i}.png\" Viewbox=\"0,0,{px},{py}\" ViewboxUnits=\"Absolute\" "
                + $"Viewport=\"0,0,{w},{h}\" ViewportUnits=\"Absolute\"/></Path.Fill></Path></FixedPage>");
            Put($"Documents/1/Pages/_rels/{i}.fpage.rels", $"<Relationships xmlns=\"{rels}\"><Relationship Id=\"R{i}\" "
                + $"Type=\"{ns}/required-resource\" Target=\"/Documents/1/Resources/{i}.png\"/></Relationships>");
        }
    }
}
