using galneTra.Academics.ViewModels.Resources;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Studies;

/// <summary>
/// How course marks will be assigned to evaluation subjects.
/// </summary>
public enum GradeRepresentation
{
    /// <summary>
    /// Numeric is 0 and is the default when a value is left unset.
    /// </summary>
    [Display(ResourceType = typeof(R), Name = nameof(R.Numeric))]
    Numeric,

    [Display(ResourceType = typeof(R), Name = nameof(R.Alphabetical))]
    Alpha
}
