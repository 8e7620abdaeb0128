/*
 * Holds the fields for creating one order line; its base form declares no members, so all line
 * data lives here.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Portal.ViewModels.Orders.Forms
{
    /// <summary>
    /// Create-order-line form.
    /// </summary>
    public record OrderItemCreateForm : OrderItemUpdateForm
    {
        /// <summary>
        /// These are plain auto-properties, unlike the Get/Set-backed properties of
        /// OrderUpdateForm.
        /// </summary>
        public Id PricingId { get; set; }

        public string? Name { get; set; }

        public string? Description { get; set; }

        public int Quantity { get; set; }
    }
}
