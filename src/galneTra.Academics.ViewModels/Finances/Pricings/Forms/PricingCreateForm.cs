/*
 * A creation form made of everything in the update form, plus the product identifier the pricing
 * belongs to and an optional money amount.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using System.Text.Json.Serialization;

namespace galneTra.Academics.ViewModels.Finances.Pricings.Forms;

public record PricingCreateForm : PricingUpdateForm
{
	public Id ProductId { get; set; }

	public virtual MoneyModel? Amount { get; set; }
}
