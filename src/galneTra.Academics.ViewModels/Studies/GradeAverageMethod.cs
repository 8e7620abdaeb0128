using galneTra.Academics.ViewModels.Resources;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Studies;

/// <summary>
/// Overall performance prediction methods
/// </summary>
public enum GradeAverageMethod
{
    /// <summary>
    /// Arithmetic Mean
    /// </summary>
    [Display(ResourceType = typeof(R), Name = nameof(R.Average))]
    Avg,

    /// <summary>
    /// Grade Point Average
    /// </summary>
    [Display(ResourceType = typeof(R), Name = nameof(R.Gpa))]
    Gpa
}
