using System.Collections.ObjectModel;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Portal.ViewModels.Resellers.Forms;

namespace galneTra.Portal.ViewModels.Orders.Forms
{
    /// <summary>
    /// Create-order form. <c>Account</c>, <c>Reseller</c> and
    /// <c>Items</c> are nested create forms.
    /// </summary>
    public record OrderCreateForm : OrderUpdateForm
    {
        /// <summary>
        /// Nested create forms for a new account and reseller; the update form carries only their
        /// ids.
        /// </summary>
        public AccountCreateForm? Account { get; set; }
        public ResellerCreateForm? Reseller { get; set; }
        /// <summary>
        /// Null and empty are both allowed; nothing here requires an order to have lines.
        /// </summary>
        public ObservableCollection<OrderItemCreateForm>? Items { get; set; }
    }
}
