/*
 * Holds per-item stock counts for the current balance, delivered units and failed deliveries, in
 * addition to whatever Model provides.
 */
namespace galneTra.Platform.ViewModels.MarketPlace.Inventories
{
    using galneTra.Platform.Standard.Models;

    public record InventoryBalance : Model
    {
        #region Properties

        public int Balance { get; set; }

        public int Delivered { get; set; }

        public int DeliveryFailed { get; set; }

        #endregion
    }
}
