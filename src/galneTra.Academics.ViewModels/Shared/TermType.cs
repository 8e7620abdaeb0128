using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Shared;

/// <summary>
/// Scholarship is about gaining and reproducing knowledge from various resources.
/// </summary>
public enum TermType
{
    /// <summary>
    /// Curricular is 0, so it is the default when a value is left unset.
    /// </summary>
    [Display(Description = nameof(R.Curricular), ResourceType = typeof(R))]
    Curricular,

    [Display(Description = nameof(R.Extra_Curricular), ResourceType = typeof(R))]
    ExtraCurricular,

    [Display(Description = nameof(R.Special), ResourceType = typeof(R))]
    Special,
}
