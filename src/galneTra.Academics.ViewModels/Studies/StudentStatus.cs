/*
 * Lists the stages of a student from candidate to graduate. Suspended and Graduated take their
 * descriptions from the platform Lang class aliased as L, and the others from R.
 */
using galneTra.Academics.ViewModels.Resources;
using L = galneTra.Platform.Standard.Lang;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Studies;

/// <summary>
/// Reflects the current status of a student.
/// </summary>
public enum StudentStatus
{
    /// <summary>
    /// Candidate is 0, the default for an unset status.
    /// </summary>
    [Display(Description = nameof(R.Candidate), ResourceType = typeof(R))]
    Candidate,

    [Display(Description = nameof(R.Admitted), ResourceType = typeof(R))]
    Admitted,

    [Display(Description = nameof(R.Enrolled), ResourceType = typeof(R))]
    Enrolled,

    [Display(Description = nameof(L.Suspended), ResourceType = typeof(L))]
    Suspended,

    [Display(Description = nameof(L.Graduated), ResourceType = typeof(L))]
    Graduated
}
