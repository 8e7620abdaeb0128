using System.Collections.ObjectModel;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Portal.ViewModels.Orders.Forms;
using galneTra.Portal.ViewModels.Resellers;

namespace galneTra.Portal.ViewModels.Orders
{
    /// <summary>
    /// Order model. Inherits the create-form field set and adds the
    /// order's text, the resolved account and reseller, and the line items.
    /// </summary>
    public record OrderModel : OrderCreateForm
    {
        /// <summary>
        /// Order text; the create and update forms carry no counterpart.
        /// </summary>
        public string? Text { get; set; }
        /// <summary>
        /// Account, Reseller and Items redeclare the base create-form members with model types,
        /// hiding them; code typed as OrderCreateForm reads the base values instead.
        /// </summary>
        public AccountModel? Account { get; set; }
        public ResellerModel? Reseller { get; set; }
        public ObservableCollection<OrderItemModel>? Items { get; set; }
    }
}
