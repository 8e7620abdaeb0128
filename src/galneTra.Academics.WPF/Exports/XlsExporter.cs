/*
 * Exports each non-empty item of a DataExporter to its own worksheet in an .xlsx workbook, then
 * saves the workbook to the stream the exporter opens. Each sheet gets a title, an optional
 * subtitle, a bold header row, the streamed data rows and then bold computed rows built from the
 * collected data. Cancellation from the exporter's own source or from the caller cuts the row
 * loops short. Failures are reported through OnError instead of being thrown.
 */
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.WPF.Excel;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;

using static galneTra.Platform.Standard.Models.Shared.Enums.Extensions;

namespace galneTra.Academics.WPF.Exports;

internal class XlsExporter ( DataExporter data ) : IDataExporter
{
    public FileFormat _format => FileFormat.Xlsx;

    private readonly DataExporter _data = data;

    /// <summary>
    /// Returns the count of streamed data rows across all sheets, without additional rows. Returns
    /// null when OpenFileStream gives Stream.Null or the export throws, and 0 with an error report
    /// when no sheet was produced.
    /// </summary>
    public async Task<int?> Export ( CancellationToken cancellation = default )
    {
        Stream? stream = null;
        try
        {
            stream = _data.OpenFileStream ( _format );
            if ( stream == Stream.Null ) return null;

            // Linking lets either the exporter's own source or the caller's token stop the loops
            // below.
            using var source = CancellationTokenSource.CreateLinkedTokenSource ( _data.CancellationSource.Token, cancellation );
            var token = source.Token;
            using var work = new ClosedXML.Excel.XLWorkbook ();
            int totalRows = 0;
            foreach ( var item in _data )
            {
                if ( await item.IsEmpty () ) continue;
                var worksheet = work.Worksheets.Add ( item.With ( token ).Name );
                int currentRow = 1;
                var headers = item.Headers.ToList ();
                // The title goes on row 1 in the middle column, rounded up: 5 headers give column
                // 3, and 4 headers give column 2.
                worksheet.Cell ( currentRow++, (int) Math.Ceiling ( ( decimal ) headers.Count / 2 ) ).Value = item.Title ?? item.Name;
                if ( !string.IsNullOrWhiteSpace ( item.SubTitle ) )
                    worksheet.Cell ( currentRow++, (int) Math.Ceiling ( ( decimal ) headers.Count / 2 ) ).Value = item.SubTitle;
                // Leaves one blank row before the header row.
                currentRow++;

                for ( int column = 1; column <= headers.Count; column++ )
                {
                    var cell = worksheet.Cell ( currentRow, column );
                    cell.Value = headers[ column - 1 ];
                    cell.Style.Font.Bold = true;
                }
                var rows = new List<List<object>> ();
                await foreach ( var row in item )
                {
                    // currentRow moves to the next sheet row first, so progress and FillCell both
                    // use the row this data belongs on.
                    currentRow++;
                    rows.Add ( row );
                    item.OnProgress ( currentRow );
                    // The check follows rows.Add, so a row read when cancellation is seen still
                    // counts in totalRows but is not written.
                    if ( token.IsCancellationRequested ) break;
                    for ( int column = 1; column <= headers.Count; column++ )
                        FillCell ( row[ column - 1 ], column );
                }

                // Each additional row is a function of a header name and all collected data rows,
                // and its values are written bold below the data.
                foreach ( var row in item.AdditionalRows )
                {
                    currentRow++;
                    item.OnProgress ( currentRow );
                    if ( token.IsCancellationRequested ) break;

                    for ( int column = 1; column <= headers.Count; column++ )
                        FillCell ( row ( headers[ column - 1 ], rows ), column, isBold: true );
                }
                // Only streamed data rows count toward the result.
                totalRows += rows.Count;
                rows.Clear (); rows = null;
                GC.Collect ();
                GC.WaitForPendingFinalizers ();

                void FillCell ( object? cellValue, int cellIndex, bool isBold = false )
                {
                    // A failing cell is reported to the item's OnError and skipped, so one bad
                    // value does not end the sheet.
                    try
                    {
                        // Null values leave the cell empty; other values are written as their
                        // ToString text.
                        if ( cellValue is null ) return;
                        var cell = worksheet.Cell ( currentRow, cellIndex );
                        cell.Value = cellValue.ToString ();
                        if ( isBold ) cell.Style.Font.Bold = true;
                    }
                    catch ( Exception ex )
                    { item.OnError ( new Error (
                        string.Format ( Lang.Failed_to_fill_cell__0___1__with_value__2___3__4_,
                            currentRow, cellIndex, cellValue, Environment.NewLine, ex.Message ), ex ) ); }
                }
            }
            // The workbook is saved only when it has at least one sheet, because every item may
            // have been empty.
            if ( work.Worksheets.Count > 0 ) work.SaveAs ( stream );
            else _data.OnError ( new Error ( Lang.No_data_found_to_export_ ) );
            return totalRows;
        }
        catch ( Exception ex )
        { _data.OnError ( new Error (
            string.Format ( Lang.Failed_to_export_to__0__file__1__2_, _format.GetExtension (),
                Environment.NewLine, ex.Message ), ex ) ); }
        finally { if ( stream is not null ) await stream.DisposeAsync (); }

        // Reached only after the outer catch has reported the failure.
        return null;
    }
}
