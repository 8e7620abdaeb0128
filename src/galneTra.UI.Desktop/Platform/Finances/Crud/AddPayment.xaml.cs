/*
 * A WPF dialog records a payment against one invoice for one student. The constructor queues an
 * asynchronous load on the dispatcher. The load reads the student, the invoice's outstanding
 * balance and the invoice. It closes the form with an error if the student has no account or
 * nothing is left to pay. Otherwise it binds a PaymentCreateForm, prefilled with the remaining
 * amount and the next payment number, as the form's data context. Executed saves that data context
 * through the base form only after the user confirms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Finances.Crud;

/// <summary>
///     Interaction logic for AddPayment.xaml
/// </summary>
public partial class AddPayment : FormBase<AddPayment, galneTra.App.Sdk.Finances.PaymentClient, PaymentModel,
    PaymentCreateForm, PaymentUpdateForm>
{
    public AddPayment(Id invoiceId, Id studentId)
    {
        InitializeComponent();

        galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this);

        // The returned operation is discarded, so the constructor returns before any of this data
        // is loaded.
        _ = Dispatcher.InvokeAsync(async () =>
        {
            Title = galneTra.Platform.Standard.Lang.Payment;
            Description = R.Installment_Description;

            var student = await App.Get<galneTra.App.Sdk.Schools.StudentClient>()
                .ByIdAsync(studentId);

            if (student?.Account is null)
            {
                App.CloseForm(this);

                await App.ShowError(galneTra.Academics.ViewModels.Resources.R.Select_a_student);

                return;
            }

            // The balance is filtered by this invoice and the student's account book, with an end
            // date five years ahead.
            var balance = await App.Get<galneTra.App.Sdk.Finances.FinanceClient>()
                .Balance(e => e.InvoiceId = invoiceId,
                    e => e.AccountBookId = student?.AccountBookId,
                    e => e.EndsOn = DateTimeOffset.UtcNow.AddYears(5));

            // Max is what remains owed, Total minus Paid, and a missing value on either side gives
            // 0. For example, a total of 500 with 200 paid gives 300. The difference is formatted
            // with G29 and parsed back to a decimal.
            _money_editor.Max =
                decimal.Parse(((balance?.Total?.Value - balance?.Paid?.Value) ?? 0).ToString("G29"));

            // Zero or a negative remainder, as when an invoice is overpaid, leaves nothing to
            // collect.
            if (_money_editor.Max <= 0)
            {
                App.CloseForm(this);

                await App.ShowError(galneTra.Academics.ViewModels.Resources.R.Fees_already_paid);

                return;
            }

            var invoice = await App.Get<galneTra.App.Sdk.Finances.InvoiceClient>().ByIdAsync(invoiceId);

            SubTitle =
                string.Format(galneTra.Academics.ViewModels.Resources.R.Payment_for__0__by__1_, invoice?.Name,
                    student?.FullName);

            // The amount defaults to the full remaining balance in the workspace currency, with
            // the student's account holder as payer and cash as the method.
            var request = new PaymentCreateForm
            {
                InvoiceId = invoiceId, AccountBookId = student?.AccountBookId ?? 0,
                Amount = new()
                {
                    Currency = App.Settings.Workspace.Culture.Currency,
                    Country = App.Settings.Workspace.Culture.Country,
                    Value = _money_editor.Max
                },
                IsPaidBy = student?.Account?.FullName,
                Method = PaymentMethod.Cash
            };

            request.Number = await App.Get<galneTra.App.Sdk.Finances.PaymentClient>().NextNumberAsync();

            _form.DataContext = request.Reset();
        });
    }

    protected override void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Save runs only if the user confirms. Any exception is shown as an error instead of
        // escaping the async void callback.
        App.Ask(galneTra.Academics.ViewModels.Resources.R.Are_you_sure_to_confirm__, null,
            R.PAY, async void () =>
            {
                try
                {
                    await Save(_form);
                }
                catch (Exception ex)
                {
                    await App.ShowError(ex);
                }
            });
    }

    #region ICU

    private void Method_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A null selection is ignored before the cast to PaymentMethod.
        if (((ComboBox)e.Source).SelectedValue is null)
        {
            return;
        }

        // Each of the three listed methods collapses both extra rows to zero height. Any other
        // method leaves the row heights as they are.
        switch ((PaymentMethod)((ComboBox)e.Source).SelectedValue)
        {
            case PaymentMethod.Cash:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            case PaymentMethod.BankCard:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            case PaymentMethod.Zelle:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
        }
    }

    #endregion
}
