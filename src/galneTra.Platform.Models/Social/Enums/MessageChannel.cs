/*
 * Notify, Email or Sms; Notify is 0 and so the unset value, and labels are Lang resources read
 * through Description.
 */
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace galneTra.Platform.Models.Social.Enums;

public enum MessageChannel
{
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Graduated))] Notify,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Email))] Email,
    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Sms))] Sms,

}
