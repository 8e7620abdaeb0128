using galneTra.Academics.ViewModels.Finances.Pricings.Forms;


namespace galneTra.Academics.ViewModels.Finances.Pricings;

/// <summary>
///     Represents the from for a <see cref="Pricing"/>.
/// </summary>
public record PricingModel : PricingCreateForm
{
    /// <summary>
    ///     Gets or sets the name of the <see cref="PricingModel.Product"/>
    /// </summary>
    /// <returns>
    ///     The name of the associated <see cref="PricingModel.Product"/>.
    /// </returns>
    public string? ProductName { get; set; }

    /// <summary>
    ///     Gets or sets the amount string <see cref="PricingModel.Amount"/>.
    /// </summary>
    /// <returns>The amount string.</returns>
    public string AmountString { get; set; } = null!;

    /// <summary>
    ///     Gets or sets the life span of the <see cref="PricingModel"/>.
    /// </summary>
    /// <returns>The life span string.</returns>
    public string? LifeSpan { get; set; }

    /// <summary>
    ///     Gets or sets the <see cref="DiscountModel"/> that are associated with this <see cref="Pricing"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="DiscountModel"/> that represents discount entities .
    /// </returns>
    public DiscountModel? Discount { get; set; } = null!;
}
