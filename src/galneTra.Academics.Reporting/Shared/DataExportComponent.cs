/*
 * Renders an export definition as a QuestPDF table. It makes one equal-width column per header,
 * then a header row of truncated titles. It then streams data rows from the definition's async
 * enumerator and appends rows computed by the AdditionalRows functions. Compose is synchronous, so
 * the async enumeration is blocked on. Data rows are kept in a list so the extra-row functions can
 * aggregate over them. A single running index feeds progress reports for each data row and each
 * extra cell.
 */
namespace galneTra.Academics.Reporting.Shared;

using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using Humanizer;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

public class DataExportComponent(IExportDefinition exportDefinition) : PdfComponent
{
    public override void Compose(IContainer container) => container.Table(table =>
    {
        // Materialised once so the column count and the header cells come from the same sequence.
        var headers = exportDefinition.Headers.ToList();
        table.ColumnsDefinition(columns =>
                 {
                     foreach (var _ in headers)
                     {
                         // Equal weights split the width evenly; 4 headers give each column a
                         // quarter.
                         columns.RelativeColumn(1);
                     }
                 });
        table.Header(header =>
             {
                 // Set header titles
                 foreach (var item in headers)
                 {
                     // Humanizer's Truncate cuts titles longer than 10 characters, ellipsis
                     // included.
                     header.Cell().Text(item.Truncate(10)).Style(TableHeaderStyle);
                 }
             });

        // Cells fill the table left to right and wrap after the last column. Each row must
        // therefore supply exactly one value per header, or later rows shift. A null still emits
        // an empty cell to keep alignment.
        void AddCell(object cellValue)
        {
            switch (cellValue)
            {
                case null:
                    table.Cell();
                    break;
                // A value equal to the localized Total label is drawn as a semibold label instead
                // of with the data cell style.
                case not null when Equals(cellValue, Lang.Total):
                    table.Cell().Padding(5).AlignMiddle().FontFamilyFallback().Text(Lang.Total).SemiBold().FontSize(8);
                    break;
                default:
                    // Dates are shown in short form, and other values use ToString.
                    table.Cell().Element(CellStyle).Text(cellValue is DateTimeOffset date
                        ? date.ToShortDate()
                        : cellValue is DateTime dt ? dt.ToShortDateString() : cellValue.ToString()).FontSize(8);
                    break;
            }
        }

        var index = 0;
        var list = new List<List<object>>();
        var enumerator = exportDefinition.GetAsyncEnumerator();
        try
        {
            // Blocks on each MoveNextAsync because Compose cannot be async.
            while (enumerator.MoveNextAsync().AsTask().GetAwaiter().GetResult())
            {
                var item = enumerator.Current;
                list.Add(item);
                foreach (var cellValue in item)
                {
                    // Add cell
                    AddCell(cellValue);
                }

                // Post-increment means the first row reports 0.
                exportDefinition.ProgressAction?.Invoke(exportDefinition.ProgressContext.With(index++));
            }

        }
        finally
        {
            // Disposal runs even if enumeration or a progress callback throws.
            enumerator.DisposeAsync().GetAwaiter().GetResult();
        }

        // Each function is called once per header, with the header name and all data rows,
        // yielding one cell per column. With 3 headers and 5 data rows, the first extra row
        // reports progress 5, 6 and 7.
        foreach (var row in exportDefinition.AdditionalRows)
        {
            foreach (var header in headers)
            {
                AddCell(row.Invoke(header, list));
                exportDefinition.ProgressAction?.Invoke(exportDefinition.ProgressContext.With(index++));
            }
        }
    });
}
