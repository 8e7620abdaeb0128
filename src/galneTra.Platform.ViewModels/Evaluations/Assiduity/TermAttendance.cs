/*
 * Holds one student's attendance summary for a term: absence and lateness counts, the summed late
 * time and the tickets behind them.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Evaluations.Assiduity
{
    /// <summary>
    /// represents a terme assiduity 
    /// </summary>
    public record TermAttendance() : Model
    {
        public string TermName { get; set; }

        public string TermTime { get; set; }

        public string AccountFullName { get; set; }

        public int TotalAbsences { get; set; }

        public int TotalTardiness { get; set; }

        public TimeSpan TotalRatardTime { get; set; } = new TimeSpan(0);

        public string TrimestreTotal { get; set; }

        /// <summary>
        /// This set is get-only and created empty, so callers add tickets to it instead of
        /// assigning a new set.
        /// </summary>
        public HashSet<AssiduityModel> TicketsModelList { get; } = new();
    }

}
