/*
 * States of a student record: Candidate, Admitted, Enrolled, Suspended and Graduated. Candidate is
 * 0 and so the unset value, and labels come from Lang through Description.
 */
using Humanizer;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;


namespace galneTra.Platform.Models.Shared.Enums;

public enum StudentStatus
{
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Candidate))]Candidate,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Admitted))]Admitted,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Enrolled))]Enrolled,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Suspended))]Suspended,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Graduated))]Graduated
}
