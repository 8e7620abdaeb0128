/*
 * Lists the states an enrollment can be in. Waiting, Rejected, Suspended and Graduated take their
 * descriptions from the platform Lang class aliased as L; the rest use R.
 */
using galneTra.Academics.ViewModels.Resources;
using L = galneTra.Platform.Standard.Lang;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Studies.Enums;

/// <summary>
/// Denotes the current state of an enrollment.
/// </summary>
public enum EnrollmentStatus
{
    /// <summary>
    /// Waiting is 0, so an enrollment status left unset reads as Waiting.
    /// </summary>
    [Display(Description = nameof(L.Waiting), ResourceType = typeof(L))]
    Waiting,

    [Display(Description = nameof(R.Accepted), ResourceType = typeof(R))]
    Accepted,

    [Display(Description = nameof(R.Failed), ResourceType = typeof(R))]
    Failed,

    [Display(Description = nameof(L.Rejected), ResourceType = typeof(L))]
    Rejected,

    [Display(Description = nameof(R.Withdrawn), ResourceType = typeof(R))]
    Withdrawn,

    /// <summary>
    /// Suspended and Graduated use the same L keys as in StudentStatus, so both enums show the same
    /// text for them.
    /// </summary>
    [Display(Description = nameof(L.Suspended), ResourceType = typeof(L))]
    Suspended,
  
    [Display(Description = nameof(R.Expelled), ResourceType = typeof(R))]
    Expelled,

    [Display(Description = nameof(L.Graduated), ResourceType = typeof(L))]
    Graduated,

    [Display(Description = nameof(R.Transferred), ResourceType = typeof(R))]
    Transferred,

    [Display(Description = nameof(R.Dropped), ResourceType = typeof(R))]
    Dropped
}
