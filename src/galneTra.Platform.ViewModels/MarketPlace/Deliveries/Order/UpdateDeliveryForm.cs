/*
 * Adds no properties of its own and serves as the base type of the create-delivery form.
 */
namespace galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order
{
    using galneTra.Platform.Standard.Models;

    public record UpdateDeliveryForm : Model
    {
        #region Properties
        #endregion
    }
}
