/*
 * Lists the text-message services that can be chosen, each labelled through its Display Name with
 * Lang as resource type; Twillio is 0, so an unset field selects it.
 */
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;

namespace galneTra.Platform.Models.Shared.Enums
{
    public enum SmsProvider
    {
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Twillio))]Twillio,
        [Display(ResourceType = typeof(Lang), Name = "Azure.Communication.Sms")]Azure,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.AfricasTalking))]AfricasTalking,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.MessageBird))]MessageBird,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.KingSmsPro))]KingSmsPro,
        [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Mtn))]Mtn
    }
}
