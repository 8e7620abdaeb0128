/*
 * Classifies a school or an education entry by level or by kind, and looks up each member's
 * Display description in the localized Lang resources.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
namespace galneTra.Platform.Models.Schools.Enums
{
    public enum SchoolLevel
    {
        /// <summary>
        /// Members are numbered from 0 in declared order, so Primary is 0 and Mixed is 10;
        /// inserting or reordering members changes the meaning of values already saved as integers.
        /// </summary>
        [Display(Description = nameof(Lang.Primary_School), ResourceType = typeof(Lang))]
        Primary,

        [Display(Description = nameof(Lang.Fundamental_School), ResourceType = typeof(Lang))]
        Fundamental,

        [Display(Description = nameof(Lang.College), ResourceType = typeof(Lang))]
        College,

        [Display(Description = nameof(Lang.High_School), ResourceType = typeof(Lang))]
        HighSchool,

        [Display(Description = nameof(Lang.Training), ResourceType = typeof(Lang))]
        Training,

        [Display(Description = nameof(Lang.University), ResourceType = typeof(Lang))]
        University,

        /// <summary>
        /// Levels and kinds such as private, public or mixed share one list, and since the enum is
        /// not a flags type, a single value names only one of them.
        /// </summary>
        [Display(Description = nameof(Lang.Faculty), ResourceType = typeof(Lang))]
        Faculty,

        [Display(Description = nameof(Lang.Private_School), ResourceType = typeof(Lang))]
        PrivateSkool,

        [Display(Description = nameof(Lang.Public_School), ResourceType = typeof(Lang))]
        PublicSchool,

        [Display(Description = nameof(Lang.Training_Center), ResourceType = typeof(Lang))]
        TrainingCenter,

        [Display(Description = nameof(Lang.Mixed), ResourceType = typeof(Lang))]
        Mixed
    }
}
