namespace galneTra.Portal.ViewModels.MarketPlace.Inventories
{
    /// <summary>
    /// Inventory balance summary with delivery status counters.
    /// </summary>
    public record InventoryBalance : Platform.Standard.Models.Model
    {
        /// <summary>
        /// Plain counters; nothing here ties Balance to the delivery counts.
        /// </summary>
        public int Balance { get; set; }

        public int Delivered { get; set; }

        public int DeliveryFailed { get; set; }
    }
}
