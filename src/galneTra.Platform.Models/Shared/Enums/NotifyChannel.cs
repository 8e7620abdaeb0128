/*
 * Names the channels a notification can go through, with each description taken from the localized
 * Lang resources.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum NotifyChannel
    {
        /// <summary>
        /// Notify is value 0, so a channel that is left unset defaults to it.
        /// </summary>
        [Display(Description = nameof(Lang.Notify), ResourceType = typeof(Lang))]
        Notify,

        [Display(Description = nameof(Lang.Sms), ResourceType = typeof(Lang))]
        Sms,

        [Display(Description = nameof(Lang.Email), ResourceType = typeof(Lang))]
        Email,

        [Display(Description = nameof(Lang.Smart), ResourceType = typeof(Lang))]
        Smart
    }
}
