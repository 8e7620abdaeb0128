/*
 * Pairs a payment model with a selection flag by passing both to the generic base record.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.UI.Desktop.Platform.Finances.Accounting;

/// <summary>
/// Entries start selected unless the caller passes false.
/// </summary>
public record SelectablePaymentItem(PaymentModel Item, bool Selected = true)
    : SelectableListItem<PaymentModel>(Item, Selected);
