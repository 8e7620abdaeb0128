using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;

namespace galneTra.Academics.ViewModels.Evaluations.Assiduity;

public record AssiduitySummary
{
    public AssiduitySummary() { }

    /// <summary>
    /// A student's summary over a period: the rates and the unexcused absences and late arrivals.
    /// </summary>
    public AssiduitySummary(double attendanceRate, double tardinessRate, int absents, int tardies)
    {
        AttendanceRate = attendanceRate;
        TardinessRate = tardinessRate;
        Unjustified = absents;
        Tardies = tardies;
    }

    public Id Id { get; set; }

    public double AttendanceRate { get; init; }

    public double TardinessRate { get; init; }

    public int Tardies { get; init; }

    /// <summary>
    /// These counts are init-only; only Id can change after creation.
    /// </summary>
    public int Total { get; init; }

    public int Justified { get; init; }

    public int Unjustified { get; init; }
}
