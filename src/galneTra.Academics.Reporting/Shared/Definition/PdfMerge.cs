/*
 * Combines PDF byte arrays into one PDF off the calling thread. The pages of each input are
 * appended in sequence to a new document, which is then saved to bytes.
 */
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace galneTra.Academics.Reporting.Shared.Definition;

/// <summary>
/// Joins PDF documents, page after page in list order, into one PDF.
/// </summary>
public static class PdfMerge
{
    public static Task<byte[]> Merge(this IEnumerable<byte[]> documents) => Task.Run(() => MergeAll(documents));

    private static byte[] MergeAll(IEnumerable<byte[]> documents)
    {
        using var merged = new PdfDocument();

        foreach (var bytes in documents)
        {
            // Import mode is needed so that pages can be copied into another document.
            using var input = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import);

            foreach (var page in input.Pages)
            {
                merged.AddPage(page);
            }
        }

        using var output = new MemoryStream();
        merged.Save(output, false);
        return output.ToArray();
    }
}
