/*
 * A form for entering a payment, bound directly to the PaymentCreateForm it is given. The
 * constructor binds the form, then loads the organization's payment labels asynchronously and
 * passes the expense and income exclusion flags to the client. Choosing a payment method shows or
 * hides the reference and account rows. Executed closes the form and hands back the edited object
 * without saving it here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Finances.Crud;

/// <summary>
///     Interaction logic for AddTransaction.xaml
/// </summary>
public partial class AddTransaction
{
    public AddTransaction(PaymentCreateForm transaction, string title, bool? excludeExpenses = false,
        bool? excludeIncomes = false)
    {
        InitializeComponent();
        this.TrackPageView();

        Title = title;
        _form.DataContext = transaction;
        Description = R.Transaction_Description;

        // Labels load after construction, so the list stays empty until the call completes.
        Dispatcher.InvokeAsync(async () => _labels.ItemsSource = await
            App.Get<PaymentClient>().Labels(App.Settings.Workspace.Account.OrganizationId, excludeExpenses,
                excludeIncomes));
    }

    private void _payMethod_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A cleared selection leaves the row heights unchanged.
        if (((ComboBox)e.Source).SelectedValue is null)
            return;

        // Cash and mobile wallet collapse rows 5 and 6, the reference and account boxes; a transfer
        // shows both. A value not listed leaves the row heights as they were.
        switch ((PaymentMethod)((ComboBox)e.Source).SelectedValue)
        {
            case PaymentMethod.Cash:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            case PaymentMethod.MobileWallet:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;
            case PaymentMethod.Transfer:
                _row_1.Height = GridLength.Auto;
                _row_2.Height = GridLength.Auto;
                break;
        }
    }

    protected override void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The caller receives the object that was passed in, carrying the user's edits.
        App.CloseForm(this, _form.DataContext);
    }
}
