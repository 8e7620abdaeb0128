/*
 * Extension methods that start an export from a configured DataExporter. Each call builds a new
 * exporter and passes the cancellation token through. Excel output goes through XlsExporter and
 * takes no ExportSettings. PDF files, page images, the streaming preview and XPS output all go
 * through PdfExporter, built with the given settings.
 */
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.WPF.Exports;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

namespace galneTra.Academics.WPF.Exports;

public static class DataExportExtensions
{
    public static Task<int?> ExportToExcel(this DataExporter exporter, CancellationToken token = default)
    {
        return new XlsExporter(exporter).Export(token);
    }

    public static Task<int?> ExportToPdf(this DataExporter exporter, ExportSettings settings, CancellationToken token = default)
    {
        return new PdfExporter(exporter, settings).Export(token);
    }

    /// <summary>
    /// Writes into a stream the caller supplies rather than one the PDF exporter picks, so the
    /// caller keeps ownership of that stream.
    /// </summary>
    public static Task<int?> ExportToPdf(this DataExporter exporter, ExportSettings settings, Stream fileStream, CancellationToken token = default)
    {
        return new PdfExporter(exporter, settings).Export(fileStream, token);
    }

    public static Task<(int? Count, List<byte[]> Images)> GetImages(this DataExporter exporter, ExportSettings settings, CancellationToken token = default)
    {
        return new PdfExporter(exporter, settings).GetImages(token);
    }

    public static IAsyncEnumerable<byte[]> Preview(this DataExporter exporter, ExportSettings settings, CancellationToken token = default)
    {
        return new PdfExporter(exporter, settings).Preview(token);
    }

    /// <summary>
    /// The stream comes before the settings here, unlike the ExportToPdf stream overload.
    /// </summary>
    public static Task<int?> GetXps(this DataExporter exporter, Stream fileStream, ExportSettings settings, CancellationToken token = default)
    {
        return new PdfExporter(exporter, settings).GetXps(fileStream, token);
    }
}
