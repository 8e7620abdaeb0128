/*
 * Extends the create form with result figures: unit count, failure counts and amount.
 */
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using System.Collections.ObjectModel;

namespace galneTra.Academics.Models.Deliveries;

public record DeliveryBatchModel : DeliveryBatchCreateForm
{
    public int UnitCount { get; set; }

    public int OrderFailed { get; set; }

    public int Failed { get; set; }

    public MoneyModel Amount { get; set; }

    /// <summary>
    /// Hides the base Items; through a DeliveryBatchCreateForm reference, the base collection is
    /// seen instead.
    /// </summary>
    public ObservableCollection<DeliveryItemModel> Items { get; set; } = new();
}
