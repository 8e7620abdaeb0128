using galneTra.Platform.Standard.Models.Currencies;
/*
 * Extends the create-delivery form with delivery totals: unit count, order and item failure
 * counts, an amount, and a list of per-item results.
 */
namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries
{
    using galneTra.Platform.Models.Shared;
    using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;

    using System.Collections.ObjectModel;

    public record DeliveryModel : CreateDeliveryForm
    {
        #region Ctor

        public DeliveryModel()
        {
            // The base constructor runs first and fills its own Items list; this Items has a
            // different type and hides that one, so each instance holds two separate lists.
            Items = new ObservableCollection<DeliveryItemModel>();
        }

        #endregion


        #region Properties
        public int UnitCount { get; set; }
        public int OrderFailed { get; set; }
        public int Failed { get; set; }

        public MoneyModel Amount { get; set; }

        public ObservableCollection<DeliveryItemModel> Items { get; set; }
        #endregion
    }

}
