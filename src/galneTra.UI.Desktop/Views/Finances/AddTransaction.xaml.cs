/*
 * Records one payment transaction in a form, with the label list loaded for the school after the
 * form opens. The constructor binds the passed CreatePaymentForm to the grid and starts the label
 * fetch on the dispatcher. Choosing a payment method resizes the last two rows, and Executed hands
 * the bound form back when the form closes.
 */
using System.Collections;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.Payments.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Extensions;
using static MaterialForms.Space.SnackbarMessage;
using static MaterialForms.Space.Spacy;

namespace galneTra.UI.Desktop.Views.Finances;

public partial class AddTransaction : FormBase<AddTransaction>
{
    public AddTransaction(CreatePaymentForm transaction,
        string? title,
        bool? excludeExpenses = false,
        bool? excludeIncomes = false)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        Title = title;
        // The form is the grid's DataContext rather than the page's, so the fields bind to it and
        // Executed reads the same object back.
        _form.DataContext = transaction;

        // The queued task is not awaited, so the constructor returns at once and the label list
        // stays empty until the fetch finishes on the UI thread.
        Dispatcher.InvokeAsync<Task<IEnumerable>>(async () =>
        {
            var items = await App.Get<PaymentClient>().Labels(App.Settings.Account.SchoolId,
                excludeExpenses,
                excludeIncomes);

            _labels.ItemsSource = items;

            return items;
        });
    }

    private void _payMethod_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Selections that are not a PaymentMethod, such as a cleared selection, leave the rows as
        // they are.
        if (((ComboBox)e.Source).SelectedValue is not PaymentMethod payMethod) return;
        switch (payMethod)
        {
            // Each listed method sets the heights of both rows; any other method leaves their
            // current heights.
            case PaymentMethod.Cash:
                _row_1.Height = new GridLength(0);
                _row_2.Height = new GridLength(0);
                break;

            case PaymentMethod.Bank:
                _row_1.Height = GridLength.Auto;
                _row_2.Height = new GridLength(0);
                break;

            case PaymentMethod.InternationalTransfer:
                _row_1.Height = GridLength.Auto;
                _row_2.Height = GridLength.Auto;
                break;
        }
    }

    protected override void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Returns the bound CreatePaymentForm, as edited through the bindings, to App.CloseForm.
        App.CloseForm(this, _form.DataContext);
    }
}
