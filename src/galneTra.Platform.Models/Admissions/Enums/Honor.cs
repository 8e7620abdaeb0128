/*
 * Lists the honor grades shown to users, each tied to a localized description.
 */
using System.ComponentModel.DataAnnotations;
using Res = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.Models.Admissions.Enums;

/// <summary>
/// Each Display Description names a property on the Res type, and DisplayAttribute.GetDescription()
/// reads that property to get the localized text.
/// </summary>
public enum Honor
{
    /// <summary>
    /// Values fall from Excellent down to Null with gaps, so ordering by the underlying number
    /// ranks the honors, and a cast such as (Honor)15 gives a value with no named member.
    /// </summary>
    [Display(Description = "Excellent", ResourceType = typeof(Res))]
    Excellent = 20,

    [Display(Description = "Very_Good", ResourceType = typeof(Res))]
    VeryGood = 17,

    [Display(Description = "Good", ResourceType = typeof(Res))]
    Good = 14,

    [Display(Description = "Fairly_Good", ResourceType = typeof(Res))]
    FairlyGood = 12,
    
    [Display(Description = "Fair", ResourceType = typeof(Res))]
    Fair = 9,
    
    [Display(Description = "Poor", ResourceType = typeof(Res))]
    Poor = 7,
    
    [Display(Description = "Bad", ResourceType = typeof(Res))]
    Bad = 4,
    
    [Display(Description = "Very_Bad", ResourceType = typeof(Res))]
    VeryBad = 1,

    /// <summary>
    /// Zero, so an unset Honor field reads as Null.
    /// </summary>
    [Display(Description = "Null", ResourceType = typeof(Res))]
    Null = 0,
}
