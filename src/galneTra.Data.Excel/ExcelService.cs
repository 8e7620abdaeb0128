/*
 * Builds a one-sheet Excel workbook in memory, with a fixed two-column header and one row per
 * item, and returns the saved file as bytes.
 */
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.IO;

namespace galneTra.Data.Excel;

public class ExcelService
{
    private readonly ILogger<ExcelService> _logger;

    public ExcelService(DocumentFormat.OpenXml.Wordprocessing.Settings settings, ILogger<ExcelService> logger)
    {
        _logger = logger;
    }

    public byte[] Excel<T>(List<T> items)
    {
        using (var wb = new XLWorkbook())
        {
            var ws = wb.Worksheets.Add("Users");

            // Write the headers
            int currentRow = 1;
            ws.Cell(currentRow, 1).Value = "Id";
            ws.Cell(currentRow, 2).Value = "Username";

            // Start writing data in the second row
            foreach (var r in items)
            {
                // Incrementing before writing puts the first item on row 2, below the headers, so
                // three items fill rows 2 to 4.
                currentRow++;
                ws.Cell(currentRow, 1).Value = r.ToString(); //Id
                ws.Cell(currentRow, 2).Value = r.ToString(); //Username
            }

            using (var ms = new MemoryStream())
            {
                // Saving to a memory stream lets the file come back as a byte array.
                wb.SaveAs(ms);
                return ms.ToArray();
            }
        }
    }
}
