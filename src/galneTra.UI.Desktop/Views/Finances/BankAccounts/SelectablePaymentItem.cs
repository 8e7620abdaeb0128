/*
 * Passes both values straight to the generic selectable base, fixed to payment records.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Finances.Payments;

namespace galneTra.UI.Desktop.Views.Finances.BankAccounts;

/// <summary>
/// Entries start selected unless false is passed.
/// </summary>
public record SelectablePaymentItem(PaymentModel Item, bool Selected = true) : SelectableListItem<PaymentModel>(Item, Selected);
