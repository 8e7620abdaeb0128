/*
 * Names the two instruction methods, each with a localized description from R.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Branches;

/// <summary>
/// Instruction methods
/// </summary>
public enum StudySystem
{
    /// <summary>
    /// PerClass is described by the Traditional resource and PerModule by Modular, not by their
    /// member names.
    /// </summary>
    [Display(Description = nameof(R.Traditional), ResourceType = typeof(R))]
    PerClass,

    [Display(Description = nameof(R.Modular), ResourceType = typeof(R))]
    PerModule
}
