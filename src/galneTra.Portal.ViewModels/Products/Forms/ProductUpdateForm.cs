/*
 * Holds the editable product fields, which are name, description and a list of pricing create
 * forms.
 */
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using galneTra.Platform.Standard.Models;
using System.Collections.ObjectModel;

namespace galneTra.Portal.ViewModels.Products.Forms;

public record ProductUpdateForm : Model
{
	/// <summary>
	/// Name and Description are stored through Model's Get/Set.
	/// </summary>
	public string Name { get => Get<string>(); set => Set(value); }
	public string? Description { get => Get<string?>(); set => Set(value); }
	/// <summary>
	/// Plain auto-property, so it is not stored through Get/Set.
	/// </summary>
	public ObservableCollection<PricingCreateForm> Pricings { get; set; }
}
