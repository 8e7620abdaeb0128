/*
 * Default is -1, Normal 0 and Handicapped 1; Default is labelled through Name, the other two
 * through Description.
 */
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace galneTra.Platform.Models.Shared.Enums
{
    public enum HealthStates
    {
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Default))] Default = -1,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Normal))]Normal,
        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Handicapped))]Handicapped
    }
}
