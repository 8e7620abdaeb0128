/*
 * Extends the product update form, changing the element type of the pricing list.
 */
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using System.Collections.ObjectModel;

namespace galneTra.Portal.ViewModels.Products.Forms;

public record ProductCreateForm : ProductUpdateForm
{
	/// <summary>
	/// Hides the base Pricings, so which list is read depends on the static type.
	/// </summary>
	public ObservableCollection<PricingUpdateForm> Pricings { get; set; }
}
