using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Portal.ViewModels.Orders.Forms;

namespace galneTra.Portal.ViewModels.Orders
{
    /// <summary>
    /// Order-line model. Inherits the create-form field set and adds
    /// the resolved pricing and the line's lifecycle timestamps.
    /// </summary>
    public record OrderItemModel : OrderItemCreateForm
    {
        /// <summary>
        /// Nullable, so a line that has not started, ended or been activated leaves these empty.
        /// </summary>
        public DateTime? StartOn { get; set; }
        public DateTime? EndsOn { get; set; }
        public DateTime? ActivatedOn { get; set; }

        /// <summary>
        /// Resolved pricing; the create form only carries its PricingId.
        /// </summary>
        public PricingModel? Pricing { get; set; }
    }
}
