/*
 * Form records for delivery items. The create form carries a name, a fulfillment handler and SMS
 * or e-mail delivery details, and inherits everything else from the update form, which in turn
 * adds nothing beyond Model.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item
{
    public record CreateDeliveryItemForm : UpdateDeliveryItemForm
    {
        public string Name { get; set; }
        /// <summary>
        /// Both detail objects are present, so the handler is what tells the two channels apart.
        /// </summary>
        public FulfillmentHandler Handler { get; set; }
        public SmsDeliveryDetails SmsDetails { get; set; }
        public EmailDeliveryDetails EmailDetails { get; set; }
    }
    
    /// <summary>
    /// Has no members, so an update exchanges only what Model itself defines.
    /// </summary>
    public record UpdateDeliveryItemForm : Model
    {

    }
}
