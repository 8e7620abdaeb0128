/*
 * Carries a logs query result as tables of named, typed columns and rows of raw cell objects, with
 * JSON property names fixed in lowercase, plus the public AccountUsage row returned by LogsClient.
 */
using System.Text.Json.Serialization;

namespace galneTra.Platform.Telemetry.Query;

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
    /// Each inner list is one row whose cells follow the order of Columns, which is how GetValue
    /// finds a cell by column name.
    /// </summary>
    [JsonPropertyName("rows")]
    public List<List<object>> Rows { get; set; }
}

internal class LogsQueryColumn
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    /// <summary>
    /// Holds the SDK column type as text.
    /// </summary>
    [JsonPropertyName("type")]
    public string Type { get; set; }
}

/// <summary>
/// One row of LogsClient.LatestAccounts: an account seen from one machine, place, version and culture.
/// </summary>
public class AccountUsage
{
    public string Email { get; set; }
    public string Country { get; set; }
    public string City { get; set; }
    public string MachineName { get; set; }
    public string AppVersion { get; set; }
    public string Culture { get; set; }
    public DateTime? FirstSeen { get; set; }
    public DateTime? LastSeen { get; set; }
    /// <summary>
    /// Set to 0 when the query gives no count.
    /// </summary>
    public long PageViewCount { get; set; }
    public bool IsUwp { get; set; }
}
