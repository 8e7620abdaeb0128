/*
 * Defines the two child records of a pricing, each linked by PricingId and ordered by
 * ListingOrder: a limit carries an optional integer value, an attribute an optional yes/no value.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances.Pricings;

public record PricingLimitModel : Model, IHaveDescription, IListingOrder
{
	public Id PricingId { get; set; }

	public string? Name { get; set; }

	public string? Description { get; set; }

	public int? ListingOrder { get; set; }

	/// <summary>
	/// It is nullable, so a limit can exist with no number set.
	/// </summary>
	public int? Value { get; set; }
}

public record PricingAttributeModel : Model, IHaveDescription, IListingOrder
{
	public Id PricingId { get; set; }

	public string? Name { get; set; }

	public string? Description { get; set; }

	public int? ListingOrder { get; set; }

	/// <summary>
	/// It is nullable, so the attribute can be left neither true nor false.
	/// </summary>
	public bool? Value { get; set; }
}
