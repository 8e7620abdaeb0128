/*
 * Holds one account's attendance for a term: labels, absence and tardiness counts, total late
 * time, and the individual records.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Evaluations.Assiduity;

public record TermAttendance : Model
{
    public string? TermName { get; set; }

    public string? TermTime { get; set; }

    public string? AccountFullName { get; set; }

    public int TotalAbsences { get; set; }

    public int TotalTardiness { get; set; }

    public TimeSpan TotalRatardTime { get; set; } = new();

    public string? TrimestreTotal { get; set; }

    /// <summary>
    /// Get-only and starts empty, so callers add records instead of replacing the set.
    /// </summary>
    public HashSet<AssiduityModel> TicketsModelList { get; } = [];
}
