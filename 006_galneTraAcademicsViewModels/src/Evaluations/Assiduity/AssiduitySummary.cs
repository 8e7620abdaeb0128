using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;

namespace galneTra.Academics.ViewModels.Evaluations.Assiduity;

public record AssiduitySummary
{
    public Id Id { get; set; }

    /// <summary>
    /// These counts are init-only; only Id can change after creation.
    /// </summary>
    public int Total { get; init; }

    public int Justified { get; init; }

    public int Unjustified { get; init; }
}
