/*
 * Names features tied to pricing. Each member's Display Name, and its Description where one is
 * given, are property keys on Lang. CustomBranding has a name but no description.
 */
namespace galneTra.Platform.Models.Economat.Enums;

public enum PricingAttributes
{
    [System.ComponentModel.DataAnnotations.Display(Name = "Audit", Description = "Auditing_allow_you_to_see_the_changes_made_to_the_system_by_all_staffs_", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    Audit,
    [System.ComponentModel.DataAnnotations.Display(Name = "CustomBranding", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    CustomBranding,
    [System.ComponentModel.DataAnnotations.Display(Name = "Support", Description = "You_can_contact_us_by_email_or_phone_for_any_help_", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    Support
}
