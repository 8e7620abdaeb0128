#region Header
// CommConfig project - UxSpace.cs
// 
// 
// 
#endregion
#region Code
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;

namespace galneTra.UI.Desktop;

/// <summary>
/// Enumerates the UI spaces, each tied by a Display attribute to a Description property on Lang or
/// R.
/// </summary>
public enum UxSpace
{
    /// <summary>
    /// Pinned to 0, so AdminUx through SecretaryUx count up as 1 to 5.
    /// </summary>
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Home_Space))]
    HomeUx = 0,

    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Admin_Space))]
    AdminUx,

    [Display(ResourceType = typeof(R), Description = nameof(R.Teacher_Space))]
    StaffUx,

    [Display(ResourceType = typeof(R), Description = nameof(R.Study_Space))]
    StudyUx,

    [Display(ResourceType = typeof(R), Description = nameof(R.Accountant_Space))]
    AccountingUx,

    [Display(ResourceType = typeof(R), Description = nameof(R.Secretary_Space))]
    SecretaryUx,

    /// <summary>
    /// Set to 7 explicitly, so no member takes the value 6; GuardianUx, AssistantUx and SystemUx
    /// then follow as 8, 9 and 10.
    /// </summary>
    [Display(ResourceType = typeof(R), Description = nameof(R.Student_Space))]
    StudentUx = 7,

    [Display(ResourceType = typeof(R), Description = nameof(R.Guardian_Space))]
    GuardianUx,

    [Display(ResourceType = typeof(R), Description = nameof(R.Assistant_Space))]
    AssistantUx,

    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.System_Space))]
    SystemUx,
}
#endregion
