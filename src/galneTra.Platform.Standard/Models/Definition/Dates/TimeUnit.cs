/*
 * Lists units of time, each labelled through Display Name rather than Description as in
 * TimeInterval, so DisplayAttribute.GetName reads the label from the Lang resource class.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

using System.ComponentModel.DataAnnotations;

public enum TimeUnit
{
    /// <summary>
    /// Values are implicit, Second 0 through Quarter 11, so inserting a member shifts every value
    /// after it.
    /// </summary>
    [Display(Name = nameof(Lang.Second), ResourceType = typeof(Lang))]
    Second,

    [Display(Name = nameof(Lang.Minute), ResourceType = typeof(Lang))]
    Minute,

    [Display(Name = nameof(Lang.Hour), ResourceType = typeof(Lang))]
    Hour,

    [Display(Name = nameof(Lang.Day), ResourceType = typeof(Lang))]
    Day,

    [Display(Name = nameof(Lang.Week), ResourceType = typeof(Lang))]
    Week,

    [Display(Name = nameof(Lang.Month), ResourceType = typeof(Lang))]
    Month,

    [Display(Name = nameof(Lang.Year), ResourceType = typeof(Lang))]
    Year,

    [Display(Name = nameof(Lang.Term), ResourceType = typeof(Lang))]
    Term,

    [Display(Name = nameof(Lang.Campaign), ResourceType = typeof(Lang))]
    Campaign,

    [Display(Name = nameof(Lang.Semester), ResourceType = typeof(Lang))]
    Semester,

    [Display(Name = nameof(Lang.Trimester), ResourceType = typeof(Lang))]
    Trimester,

    [Display(Name = nameof(Lang.Quarter), ResourceType = typeof(Lang))]
    Quarter,
}
