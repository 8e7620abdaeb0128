using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.Portal.ViewModels.Orders.Forms
{
    /// <summary>
    /// Shared form for create and update. Carries the ids needed to
    /// attribute an order; nested children live on the create form.
    /// </summary>
    public record OrderUpdateForm : Platform.Standard.Models.Model
    {
        /// <summary>
        /// Each getter reads from the base model's store under a key that spells out the property
        /// name, so keep the two in step when renaming.
        /// </summary>
        public Id? ResellerId
        {
            get => Get<Id?>("ResellerId");
            set => Set(value);
        }

        public Id? PaymentId
        {
            get => Get<Id?>("PaymentId");
            set => Set(value);
        }

        public Id? AccountId
        {
            get => Get<Id?>("AccountId");
            set => Set(value);
        }

        /// <summary>
        /// Unlike the ids, Channel is not nullable.
        /// </summary>
        public OrderChannel Channel
        {
            get => Get<OrderChannel>("Channel");
            set => Set(value);
        }

        /// <summary>
        /// Null means no invoice sent; create and update share this field.
        /// </summary>
        public DateTime? InvoiceSentOn
        {
            get => Get<DateTime?>("InvoiceSentOn");
            set => Set(value);
        }
    }
}
