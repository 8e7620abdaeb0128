/*
 * Holds a discount's name and description, an optional validity window with offsets, a percent
 * kept as text, an enabled flag and an optional money amount.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using System;

namespace galneTra.Academics.ViewModels.Finances.Pricings;

public record DiscountModel : Model
{
	public string? Name { get; set; }

	public string? Description { get; set; }

	public DateTimeOffset? StartOn { get; set; }

	public DateTimeOffset? EndsOn { get; set; }

	/// <summary>
	/// Percent is a string, so no numeric range is enforced here.
	/// </summary>
	public string? Percent { get; set; }

	public bool IsEnabled { get; set; }

	public virtual MoneyModel? Amount { get; set; }
}
