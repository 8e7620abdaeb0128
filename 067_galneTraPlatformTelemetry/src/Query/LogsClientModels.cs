using System.Text.Json.Serialization;

namespace galneTra.Platform.Telemetry.Query;

/// <summary>
/// Shape of a logs query result: tables, each holding columns and rows.
/// </summary>
internal class LogsQueryResponse
{
    [JsonPropertyName("tables")]
    public List<LogsQueryTable> Tables { get; set; }
}

internal class LogsQueryTable
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("columns")]
    public List<LogsQueryColumn> Columns { get; set; }

    /// <summary>
    /// Each row's cells follow the same order as Columns.
    /// </summary>
    [JsonPropertyName("rows")]
    public List<List<object>> Rows { get; set; }
}

internal class LogsQueryColumn
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    /// <summary>
    /// Holds the column type as text.
    /// </summary>
    [JsonPropertyName("type")]
    public string Type { get; set; }
}
