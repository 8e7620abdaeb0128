/*
 * Builds the product view model from the create form, retyping Pricings again.
 */
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Portal.ViewModels.Products.Forms;
using System.Collections.ObjectModel;

namespace galneTra.Portal.ViewModels.Products;

public record ProductModel : ProductCreateForm
{
	/// <summary>
	/// A third, separate Pricings property that hides both base versions.
	/// </summary>
	public ObservableCollection<PricingModel> Pricings { get; set; }
}
