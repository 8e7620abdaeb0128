/*
 * Lists education levels and kinds of school, each shown by a localized description from R.
 * Members take implicit values by position, so inserting one shifts every later value.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Schools.Enums;

/// <summary>
/// Reflects educational standards.
/// </summary>
public enum EducationLevel
{
    /// <summary>
    /// CycleOne is 0, so it is the default of an unset level.
    /// </summary>
    [Display(Description = nameof(R.Cycle_I), ResourceType = typeof(R))]
    CycleOne,

    [Display(Description = nameof(R.Cycle_II), ResourceType = typeof(R))]
    CycleTwo,

    [Display(Description = nameof(R.Cycle_III), ResourceType = typeof(R))]
    CycleThree,

    [Display(Description = nameof(R.Kindergarten), ResourceType = typeof(R))]
    Kindergarten,

    [Display(Description = nameof(R.Secondary_School), ResourceType = typeof(R))]
    SecondarySchool,

    [Display(Description = nameof(R.Elementary), ResourceType = typeof(R))]
    Elementary,

    [Display(Description = nameof(R.Primary_School), ResourceType = typeof(R))]
    Primary,

    [Display(Description = nameof(R.Fundamental_School), ResourceType = typeof(R))]
    Fundamental,

    [Display(Description = nameof(R.College), ResourceType = typeof(R))]
    College,

    [Display(Description = nameof(R.High_School), ResourceType = typeof(R))]
    HighSchool,

    [Display(Description = nameof(R.Training), ResourceType = typeof(R))]
    Training,

    [Display(Description = nameof(R.Institute), ResourceType = typeof(R))]
    Institute,

    [Display(Description = nameof(R.Academy), ResourceType = typeof(R))]
    Academy,

    [Display(Description = nameof(R.Boarding_School), ResourceType = typeof(R))]
    BoardingSchool,

    [Display(Description = nameof(R.University), ResourceType = typeof(R))]
    University,

    [Display(Description = nameof(R.Graduate), ResourceType = typeof(R))]
    Graduate,

    [Display(Description = nameof(R.TS), ResourceType = typeof(R))]
    Ts,

    [Display(Description = nameof(R.DEUG), ResourceType = typeof(R))]
    Deug,

    [Display(Description = nameof(R.Master), ResourceType = typeof(R))]
    Master,

    [Display(Description = nameof(R.Engineering), ResourceType = typeof(R))]
    Engineering,

    [Display(Description = nameof(R.PhD), ResourceType = typeof(R))]
    PhD,

    [Display(Description = nameof(R.Faculty), ResourceType = typeof(R))]
    Faculty,

    /// <summary>
    /// From here on, most members name kinds of school (private, public, training center, mixed)
    /// rather than study stages, kept in the same enum.
    /// </summary>
    [Display(Description = nameof(R.Private_School), ResourceType = typeof(R))]
    PrivateSchool,

    /// <summary>
    /// PrivateSkool uses the same description as PrivateSchool, so the two display the same text
    /// while keeping values 23 and 22.
    /// </summary>
    [Display(Description = nameof(R.Private_School), ResourceType = typeof(R))]
    PrivateSkool,

    [Display(Description = nameof(R.Public_School), ResourceType = typeof(R))]
    PublicSchool,

    [Display(Description = nameof(R.Training_Center), ResourceType = typeof(R))]
    TrainingCenter,

    /// <summary>
    /// Mixed is 26 and the Bachelors member after it is 27, above PhD at 20, so the values do not
    /// rank degrees, and comparing two levels numerically says nothing about which is higher.
    /// </summary>
    [Display(Description = nameof(R.Mixed), ResourceType = typeof(R))]
    Mixed,

    // The first university degree, the level a new track defaults to (AddTrack).
    [Display(Description = nameof(R.Bachelor), ResourceType = typeof(R))]
    Bachelors
}
