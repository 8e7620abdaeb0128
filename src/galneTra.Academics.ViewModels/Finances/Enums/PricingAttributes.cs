/*
 * Lists features a pricing offer can include, each shown by a name and sometimes a description
 * looked up in R.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.ViewModels.Finances.Enums;

/// <summary>
/// Pricing attributes 
/// </summary>
public enum PricingAttributes
{
    /// <summary>
    /// With ResourceType set, Name is a resource key, so R needs a property per member name;
    /// CustomBranding and Backups set no Description.
    /// </summary>
    [Display(
        Name = nameof(Audit),
        Description = nameof(R.Auditing_allow_you_to_see_the_changes_made_to_the_system_by_all_staffs_),
        ResourceType = typeof(R))]
    Audit,

    [Display(Name = nameof(CustomBranding), ResourceType = typeof(R))]
    CustomBranding,

    [Display(
        Name = nameof(Support),
        Description = nameof(R.You_can_contact_us_by_email_or_phone_for_any_help_),
        ResourceType = typeof(R))]
    Support,

    [Display(Name = nameof(Backups), ResourceType = typeof(R))]
    Backups
}
