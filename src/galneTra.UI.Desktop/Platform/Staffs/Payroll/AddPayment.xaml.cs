/*
 * Records one payment from a PaymentCreateForm supplied by the caller, which becomes the form's
 * data context as is. Changing the payment method shows or hides two grid rows, and the save
 * command goes through the shared Save of FormBase.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using static galneTra.Platform.Standard.Lang;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Staffs.Payroll;

/// <summary>
/// Interaction logic for AddPayment.xaml
/// </summary>
public partial class AddPayment : FormBase<AddPayment, PaymentClient, PaymentModel, PaymentCreateForm, PaymentUpdateForm>
{
    public AddPayment(PaymentCreateForm payment)
    {
        InitializeComponent();
        this.TrackPageView();
        Title = Payment;
        Description=R.Payment_Description;
        _form.DataContext = payment;
        
    }

    /// <summary>
    /// Rows 2 and 3 hold the account and reference boxes. Every listed method collapses both, and
    /// any other method shows them again.
    /// </summary>
    private void Method_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // If nothing is selected or the value is not a PaymentMethod, the row heights stay as they
        // were.
        var selectedValue = (((ComboBox)sender).SelectedValue as PaymentMethod?);
        if (selectedValue == null)
            return;
        
        switch (selectedValue.Value)
        {
            case PaymentMethod.Cash:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            case PaymentMethod.Check:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            case PaymentMethod.BankCard:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            default:
                // Auto lets each row size itself to its content again after being collapsed to
                // zero.
                _row_1.Height = GridLength.Auto;
                _row_2.Height = GridLength.Auto;
                break;
        }
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Passes the form element whose data context is the payment given to the constructor.
        await Save(_form);
    }
}
