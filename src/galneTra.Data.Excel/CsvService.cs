/*
 * Builds CSV text in memory: a fixed two-column header line, then one line per item.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Text;

namespace galneTra.Data.Excel;

public class CsvService
{
    private readonly ILogger<CsvService> _logger;


    public CsvService(ILogger<CsvService> logger)
    {
        _logger = logger;
    }

    public string Csv<T>(List<T> items)
    {
        StringBuilder sb = new StringBuilder();
        
        sb.AppendLine("Id,Username");

        // Each item's string form fills both columns, and an empty list yields only the header
        // line.
        foreach (var r in items)
        {
            sb.AppendLine($"{r},{r}");
        }
        return sb.ToString();
    }
}
