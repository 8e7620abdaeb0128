/*
 * Lists recurrence intervals, each tagged with a display description looked up by name on the Lang
 * resource class. The numeric values are set by hand, not by position.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

using System.ComponentModel.DataAnnotations;

public enum TimeInterval
{
    /// <summary>
    /// Once is zero, so an unset TimeInterval field reads as Once.
    /// </summary>
    [Display(Description = nameof(Lang.Once), ResourceType = typeof(Lang))]
    Once = 0,

    [Display(Description = nameof(Lang.Secondly), ResourceType = typeof(Lang))]
    Secondly = 1000,

    [Display(Description = nameof(Lang.Minutely), ResourceType = typeof(Lang))]
    Minutely = 60,

    /// <summary>
    /// Hourly event
    /// </summary>
    [Display(Description = nameof(Lang.Hourly), ResourceType = typeof(Lang))]
    Hourly = 3600,

    /// <summary>
    /// Daily event
    /// </summary>
    [Display(Description = nameof(Lang.Daily), ResourceType = typeof(Lang))]
    Daily = 24,

    /// <summary>
    /// Monthly event
    /// </summary>
    [Display(Description = nameof(Lang.Monthly), ResourceType = typeof(Lang))]
    Monthly = 1,

    /// <summary>
    /// Values do not follow declaration order: Monthly is 1 and Quarterly 3, both below Daily at
    /// 24, so sorting members by value gives a different order than listed.
    /// </summary>
    [Display(Description = nameof(Lang.Quarterly), ResourceType = typeof(Lang))]
    Quarterly = 3,

    /// <summary>
    /// The resource key has an underscore, Half_Yearly, unlike the member name; nameof turns a
    /// missing Lang property into a compile error.
    /// </summary>
    [Display(Description = nameof(Lang.Half_Yearly), ResourceType = typeof(Lang))]
    HalfYearly = 6,

    [Display(Description = nameof(Lang.Yearly), ResourceType = typeof(Lang))]
    Yearly = 365,

    [Display(Description = nameof(Lang.TwoYearly), ResourceType = typeof(Lang))]
    TwoYearly = 730,

    [Display(Description = nameof(Lang.ThreeYearly), ResourceType = typeof(Lang))]
    ThreeYearly = 1095,

    [Display(Description = nameof(Lang.FiveYearly), ResourceType = typeof(Lang))]
    FiveYearly = 1825,

    /// <summary>
    /// Weekly event
    /// </summary>
    [Display(Description = nameof(Lang.Weekly), ResourceType = typeof(Lang))]
    Weekly = 7,

    [Display(Description = nameof(Lang.Bi_Weekly), ResourceType = typeof(Lang))]
    BiWeekly = 14,
}
