/*
 * Describes pricing plans for display: a plan extends its creation form with product name, amount
 * text, lifespan and discount, while limits and attributes attach to a plan through PricingId.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.Pricings.Forms;

namespace galneTra.Platform.ViewModels.Finances.Pricings;

public record PricingModel : CreatePricingForm
{
    public string ProductName { get; set; }

    public string AmountString { get; set; }

    public string LifeSpan { get; set; }

    public DiscountModel Discount { get; set; }
}

/// <summary>
/// A named numeric cap of a plan, sorted by ListingOrder; Value is nullable, so a limit may carry
/// no number.
/// </summary>
public record PricingLimitModel : Model, IHaveDescription, IListingOrder
{
    public Id PricingId { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public int? ListingOrder { get; set; }

    public int? Value { get; set; }
}

public record PricingAttributeModel : Model, IHaveDescription, IListingOrder
{
    public Id PricingId { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public int? ListingOrder { get; set; }

    public bool? Value { get; set; }
}
