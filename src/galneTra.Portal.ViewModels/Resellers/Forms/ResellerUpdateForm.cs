/*
 * Holds a reseller's editable company, description and rating, stored through Model's Get/Set.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Portal.ViewModels.Resellers.Forms;

public record ResellerUpdateForm : Model, IHaveDescription
{
	public string? Company { get => Get<string?>(); set => Set(value); }
	/// <summary>
	/// Non-nullable here, unlike Company.
	/// </summary>
	public string Description { get => Get<string>(); set => Set(value); }
	/// <summary>
	/// No range is enforced on the rating.
	/// </summary>
	public int Rating { get => Get<int>(); set => Set(value); }
}
