using galneTra.Platform.Standard.Models.Currencies;
/*
 * Extends a delivery item form with the result of delivering that item: its state text, any error
 * and the amount charged. Two identifier fields are kept out of JSON.
 */
namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries
{
    using galneTra.Platform.Models.Shared;
    using galneTra.Platform.Standard.Models;
    using galneTra.Platform.Standard.Models.Indentifier;
    using System.Text.Json.Serialization;
    using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Item;

    public record DeliveryItemModel : CreateDeliveryItemForm
    {
        #region Properties

        /// <summary>
        /// System.Text.Json skips this property on both write and read, so it never leaves or
        /// enters through JSON.
        /// </summary>
        [JsonIgnore]
        #region BackgroundJobId
        public Id? BackgroundJobId { get; set; }
        #endregion

        [JsonIgnore]
        #region StockId
        public Id? StockId { get; set; }
        #endregion

        /// <summary>
        /// Free text; the shown code places no limit on its values.
        /// </summary>
        public string State { get; set; }

        public Error Error { get; set; }

        public Money Amount { get; set; }

        #endregion
    }
}
