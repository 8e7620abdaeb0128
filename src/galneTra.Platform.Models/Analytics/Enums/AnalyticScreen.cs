/*
 * Names the available analytics screens with localized descriptions; None, at zero, is what an
 * unset field holds.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Analytics.Enums;

public enum AnalyticScreen
{
    [Display(Description = "None", ResourceType = typeof(Res))]
    None = 0,

    [Display(Description = "Registrations", ResourceType = typeof(Res))]
    Registrations = 1,

    [Display(Description = "Enrollments", ResourceType = typeof(Res))]
    Enrollments = 2,
}
