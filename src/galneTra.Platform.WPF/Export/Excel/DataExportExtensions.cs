/*
 * Adds extension methods that wrap a DataExporter in a new XlsExporter or PdfExporter on every
 * call, so no exporter state outlives a call. XlsExporter gives each non-empty export definition
 * its own worksheet. Each sheet holds a centred title, an optional subtitle, a blank line, bold
 * headers, data rows, then bold extra rows worked out from the collected data. Failures are
 * reported through OnError rather than thrown, and Export returns the number of data rows written,
 * or null on failure.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.WPF.Export.Pdf;
using galneTra.Platform.WPF.Shared.Server;

namespace galneTra.Platform.WPF.Export.Excel;

public static class DataExportExtensions
{
    public static Task<int?> ExportToExcel(this DataExporter exporter, CancellationToken token) => new XlsExporter(exporter).Export(token);

    public static Task<int?> ExportToPdf(this DataExporter exporter, WpfSettings settings, CancellationToken token) => new PdfExporter(exporter, settings)
                                                                                                                       .Export(token);

    public static Task<int?> ExportToPdf(this DataExporter exporter, WpfSettings settings, Stream fileStream, CancellationToken token) => new PdfExporter(exporter, settings)
                                                                                                                                         .Export(fileStream, token);

    public static Task<(int? TotalPages, List<byte[]> Images)> GetImages(this DataExporter exporter, WpfSettings settings, CancellationToken token) => new PdfExporter(exporter, settings)
                                                                                                                                                       .GetImages(token);

    public static IAsyncEnumerable<byte[]> Preview(this DataExporter exporter, WpfSettings settings, CancellationToken token) => new PdfExporter(exporter, settings).Preview(token);

    public static Task<int?> GetXps(this DataExporter exporter, Stream fileStream, WpfSettings settings, CancellationToken token) => new PdfExporter(exporter, settings).GetXps(fileStream, token);
}

internal class XlsExporter : IDataExporter
{
    /// <summary>
    /// The format chooses the file stream to open and supplies the extension used in error
    /// messages.
    /// </summary>
    public FileFormat _format => FileFormat.Excel;

    private readonly DataExporter _data;

    public XlsExporter(DataExporter data)
    {
        _data = data;
    }

    public async Task<int?> Export(CancellationToken cancellation = default)
    {
        try
        {
            using Stream stream = _data.OpenFileStream(_format);

            // When no stream is given, the method returns null at once, without writing anything
            // or reporting an error.
            if (stream == Stream.Null) return default;

            using CancellationTokenSource cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(_data.CancellationSource.Token, cancellation);

            CancellationToken token = cancellationSource.Token;

            using ClosedXML.Excel.XLWorkbook workbook = new();

            int totalRows = 0;

            foreach (IExportDefinition data in _data)
            {
                if (token.IsCancellationRequested) return null;

                bool noData = await data.IsEmpty();

                // Empty definitions produce no worksheet at all.
                if (noData) continue;

                var worksheet = workbook.Worksheets.Add(data.With(token).Name);

                var currentRow = 1;

                var headers = data.Headers.ToList();

                // The title goes in the middle header column, using decimal division so that odd
                // counts round up. For example, 5 headers give column 3 and 4 headers give column
                // 2.
                worksheet.Cell(currentRow++, (int)Math.Ceiling(headers.Count / (decimal)2)).Value = data.Title ?? data.Name;

                if (!string.IsNullOrWhiteSpace(data.SubTitle))
                {
                    worksheet.Cell(currentRow++, (int)Math.Ceiling(headers.Count / (decimal)2)).Value = data.SubTitle;
                }

                // Leaves a blank row before the headers. The title is on row 1, the subtitle (if
                // any) on row 2, then a blank row, so the headers land on row 4, or on row 3
                // without a subtitle.
                currentRow++;

                for (int i = 1; i <= headers.Count; i++)
                {
                    ClosedXML.Excel.IXLCell headerCell = worksheet.Cell(currentRow, i);

                    headerCell.Value = headers[i - 1];

                    headerCell.Style.Font.Bold = true;
                }

                // Every data row is kept in memory because each extra row is computed from the
                // full set of rows.
                var items = new List<List<object?>>();

                await foreach (var item in data)
                {
                    currentRow++;

                    items.Add(item);

                    // Progress reports the current worksheet row number, which starts again on
                    // each sheet, not a count of items.
                    data.OnProgress(currentRow);

                    // On cancellation the loop ends after the row has been added to items, and the
                    // export then stops without saving. Its cells are not written.
                    if (token.IsCancellationRequested) break;

                    // Values are matched to headers by position, so each item needs at least as
                    // many entries as there are headers.
                    for (int i = 1; i <= headers.Count; i++)
                    {
                        FillCell(item[i - 1], i);
                    }
                }

                // Each extra-row function receives a header name and all the collected rows, and
                // returns the value for that column. The result is written in bold.
                foreach (Func<string, List<List<object?>>, object?> additionalRow in data.AdditionalRows)
                {
                    currentRow++;

                    data.OnProgress(currentRow);

                    if (token.IsCancellationRequested) break;

                    for (int i = 1; i <= headers.Count; i++)
                    {
                        FillCell(additionalRow.Invoke(headers[i - 1], items), i, true);
                    }
                }

                // The total counts only data rows, not title, header or extra rows.
                totalRows += items.Count();

                items.Clear();

                items = null!;

                // Drops this sheet's rows and forces a collection before the next definition, so
                // their memory is released sheet by sheet.
                GC.Collect();

                GC.WaitForPendingFinalizers();

                continue;

                // Writes into the worksheet row that currentRow points to now. A null value leaves
                // the cell blank, and every other value is stored as its ToString text. A failure
                // in one cell is reported and the export goes on.
                void FillCell(object? cellValue, int cellIndex, bool isBold = false)
                {
                    try
                    {
                        if (cellValue is null) return;

                        ClosedXML.Excel.IXLCell cell = worksheet.Cell(currentRow, cellIndex);

                        cell.Value = cellValue.ToString();

                        if (isBold)
                        {
                            cell.Style.Font.Bold = true;
                        }
                    }
                    catch (Exception exception)
                    {
                        data.OnError(new Error(string.Format(Lang.Failed_to_fill_cell__0___1__with_value__2___3__4_, currentRow, cellIndex, cellValue, Environment.NewLine, exception.Message), exception));
                    }
                }
            }

            if (token.IsCancellationRequested) return null;

            // A workbook with no sheets is not saved. In that case an error is reported and 0 is
            // returned rather than null.
            if (workbook.Worksheets.Count > 0)
            {
                workbook.SaveAs(stream);
            }
            else
            {
                _data.OnError(new Error(Lang.No_data_found_to_export_));
            }

            return totalRows;
        }
        catch (Exception exception)
        {
            // Any other failure is reported together with the file extension, and the method then
            // returns null.
            _data.OnError(new Error(string.Format(Lang.Failed_to_export_to__0__file__1__2_, _format.GetExtension(), Environment.NewLine, exception.Message), exception));
        }

        return null;
    }
}

/// <summary>
/// Contract shared by the exporters: the format they write and an Export method that returns a
/// count, or null.
/// </summary>
internal interface IDataExporter
{
    protected internal FileFormat _format { get; }

    internal Task<int?> Export(CancellationToken token);
}
