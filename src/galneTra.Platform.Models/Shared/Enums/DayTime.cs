/*
 * Splits the day into morning, afternoon and evening, with Default as 0, the unset value; each
 * label is a Lang resource read through Description.
 */
using Humanizer;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;
using Lang = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Shared.Enums;

public enum DayTime
{
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Default))] Default,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Morning))] Morning,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Afternoon))] Afternoon,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Evening))] Evening
}
