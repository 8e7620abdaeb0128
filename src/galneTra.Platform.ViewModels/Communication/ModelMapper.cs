/*
 * Builds the mapping rules between feedback, delivery and notification entities and their models
 * and forms, all inside the constructor, so every rule is in place once an instance exists.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Communication.FeedBacks;
using galneTra.Platform.ViewModels.Communication.FeedBacks.Forms;
using galneTra.Platform.ViewModels.Communication.Notifications;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;

namespace galneTra.Platform.ViewModels.Communication
{
    /// <summary>
    /// Represents a mapper of the model 
    /// </summary>
    public class ModelMapper : ModelMap
    {
        /// <summary>
        /// ct
        /// </summary>
        public ModelMapper()
            : base()
        {
            Map<FeedBack, FeedBackModel, CreateFeedBackForm, UpdateFeedBackForm>();

            #region MarketPlace : Deliveries 

            // The entity's forms and its read model are registered by two chained calls on the
            // same map.
            Map<DeliveryItem, CreateDeliveryItemForm, UpdateDeliveryItemForm>()
                .Map<DeliveryItem, DeliveryItemModel>();

            Map<Delivery, CreateDeliveryForm, UpdateDeliveryForm>()
                .Map<Delivery, DeliveryModel>();

            #endregion

            #region Communication : Notifications

            Map<Notification, ActionModel>(map =>
            {
                // ReadOn is kept only when it is at or after the last edit, so a notification read
                // at 10:00 and edited at 11:00 maps as unread. A null ReadOn also yields null,
                // because the comparison is then false.
                map.ForMember(e => e.ReadOn, e => e.MapFrom(v => v.ReadOn >= v.Operation.EditedOn ? v.ReadOn : null));
                // Both timestamps are taken from the nested Operation instead of the notification
                // itself.
                map.ForMember(e => e.EditedOn, e => e.MapFrom(v => v.Operation.EditedOn));
                map.ForMember(e => e.CreatedOn, e => e.MapFrom(v => v.Operation.CreatedOn));
            });

            #endregion
        }
    }
}
