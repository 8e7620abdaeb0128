/*
 * Lists measurement units, each with a Name that is a Lang key for its localized text; Default is
 * 0 and the rest follow in order up to Second at 6, so inserting a member shifts stored numbers.
 */
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Shared
{
    public enum MetricUnit
    {
        [Display(Name = "Default", ResourceType = typeof(Lang))]
        Default,
        [Display(Name = "Kilogram", ResourceType = typeof(Lang))]
        Kilogram,
        [Display(Name = "Liter", ResourceType = typeof(Lang))]
        Liter,
        [Display(Name = "Meter", ResourceType = typeof(Lang))]
        Meter,
        [Display(Name = "MeterSquared", ResourceType = typeof(Lang))]
        MeterSquared,
        [Display(Name = "Hectare", ResourceType = typeof(Lang))]
        Hectare,
        [Display(Name = "Second", ResourceType = typeof(Lang))]
        Second
    }
}
