/*
 * Grades honors by fixed scores from Excellent at 20 down to Null at 0, each shown by a localized
 * description from R.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Admissions.Enums;

public enum Honor
{
    /// <summary>
    /// The gaps between scores are uneven (3, 3, 2, 3, 2, 3, 3, 1), so casting an int such as 15
    /// gives an unnamed value.
    /// </summary>
    [Display(Description = nameof(R.Excellent), ResourceType = typeof(R))]
    Excellent = 20,

    [Display(Description = nameof(R.Very_Good), ResourceType = typeof(R))]
    VeryGood = 17,

    [Display(Description = nameof(R.Good), ResourceType = typeof(R))]
    Good = 14,

    [Display(Description = nameof(R.Fairly_Good), ResourceType = typeof(R))]
    FairlyGood = 12,

    [Display(Description = nameof(R.Fair), ResourceType = typeof(R))]
    Fair = 9,

    [Display(Description = nameof(R.Poor), ResourceType = typeof(R))]
    Poor = 7,

    [Display(Description = nameof(R.Bad), ResourceType = typeof(R))]
    Bad = 4,

    [Display(Description = nameof(R.Very_Bad), ResourceType = typeof(R))]
    VeryBad = 1,

    /// <summary>
    /// Being 0, Null is the default of any unset Honor.
    /// </summary>
    [Display(Description = nameof(R.Null), ResourceType = typeof(R))]
    Null = 0
}
