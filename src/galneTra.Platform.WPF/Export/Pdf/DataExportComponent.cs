/*
 * Builds a QuestPDF table from an export definition: one equal-width column per header, a header
 * row, then every data row streamed from the definition, then summary rows computed from the
 * cached data rows. Progress is reported after each data row and after each summary cell.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using Humanizer;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf;

public class DataExportComponent : PdfComponent
{
    private readonly IExportDefinition _exportDefinition;

    public DataExportComponent(IExportDefinition exportDefinition)
    {
        _exportDefinition = exportDefinition;
    }

    public override void Compose(IContainer container)
    {
        container.Table(table =>
        {
            var headers = _exportDefinition.Headers.ToList();

            table.ColumnsDefinition(columns =>
            {
                // Columns are counted only from the headers, and cells fill the table in order, so
                // each row must supply exactly that many values or later cells shift into the
                // wrong columns.
                foreach (var _ in headers)
                {
                    columns.RelativeColumn();
                }
            });

            table.Header(header =>
            {
                foreach (var head in headers)
                {
                    header.Cell()
                        .Text(head.Truncate(10))
                        .Style(TableHeaderStyle);
                }
            });

            void AddCell(object? cellValue)
            {
                // An empty cell still takes a slot, which keeps the following values in their
                // columns.
                if (cellValue is null)
                {
                    table.Cell();
                    return;
                }

                if (cellValue.Equals(Lang.Total))
                {
                    table.Cell()
                        .AlignMiddle()
                        .Padding(5)
                        .FontFamilyFallback()
                        .Text(Lang.Total)
                        .SemiBold()
                        .FontSize(8);
                }
                else
                {
                    string? content = cellValue switch
                    {
                        DateTimeOffset date => date.ToShortDate(),
                        DateTime date => date.ToShortDateString(),
                        _ => cellValue.ToString()
                    };

                    table.Cell().Element(CellStyle).Text(content).FontSize(8);
                }
            }

            var rowIndex = 0;
            var rowCache = new List<List<object?>>();
            // The definition must also implement IAsyncEnumerable of rows or this cast throws;
            // Compose is synchronous, so each step is awaited by blocking.
            var rows = ((IAsyncEnumerable<List<object?>>)_exportDefinition).GetAsyncEnumerator();
            try
            {
                while (rows.MoveNextAsync().AsTask().GetAwaiter().GetResult())
                {
                    var row = rows.Current;
                    // Rows are kept so the summary providers below can compute over all of them.
                    rowCache.Add(row);
                    foreach (var cellValue in row)
                    {
                        AddCell(cellValue);
                    }

                    // The post-increment reports 0 after the first row, 1 after the second, and so on.
                    _exportDefinition.ProgressAction?.Invoke(_exportDefinition.ProgressContext.With(rowIndex++));
                }
            }
            finally
            {
                rows.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }

            foreach (var rowProvider in _exportDefinition.AdditionalRows)
            {
                foreach (var header in headers)
                {
                    var cellValue = rowProvider(header, rowCache);
                    AddCell(cellValue);
                    // Progress advances per cell here, so with 3 headers and 2 summary rows the
                    // index rises by 6 after the data rows.
                    _exportDefinition.ProgressAction?.Invoke(_exportDefinition.ProgressContext.With(rowIndex++));
                }
            }
        });
    }
}
