/*
 * Builds the payment view model on the create form, adding order and account ids, name, method,
 * state and amount.
 */
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Portal.ViewModels.Payments.Forms;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.Portal.ViewModels.Payments;

public record PortalPaymentModel : PortalPaymentCreateForm
{
	public long OrderId { get; set; }
	public long AccountId { get; set; }
	public string Name { get; set; }
	public string? Description { get; set; }
	/// <summary>
	/// Nullable, so a payment can be held without a paid-on date.
	/// </summary>
	public DateTime? PaidOn { get; set; }
	public PaymentMethod Method { get; set; }
	public ActionState State { get; set; }
	/// <summary>
	/// Nullable, so a payment can be held without an amount.
	/// </summary>
	public MoneyModel? Amount { get; set; }
}
