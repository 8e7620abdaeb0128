/*
 * Shows a payment form for one fee line and one student, with the amount defaulting to the balance
 * still owed and capped at it. The constructor defers loading to the dispatcher: it fetches the
 * student, then the balance, which becomes the amount validator's Max, then the fee line's name,
 * and finally binds a new CreatePaymentForm to the grid. Confirming asks the user first and then
 * saves through the base form's Save.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.Payments.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;

namespace galneTra.UI.Desktop.Views.Finances;

/// <summary>
/// Interaction logic for AddInstallment.xaml
/// </summary>
public partial class AddInstallment : FormBase<AddInstallment>
{
    public AddInstallment(Id invoiceItemId, Id studentId)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        // Loading runs after the constructor returns, so the window appears before the awaited
        // calls finish, and the grid has no DataContext until the whole chain completes.
        Dispatcher.InvokeAsync(async () =>
        {
            Title = Lang.Payment;
            var student = await App.Get<StudentClient>().ByIdAsync(studentId);
            if (student == null || student.Account.Id.IsEmpty)
            {
                App.CloseForm(this);
                await App.ShowError(Lang.Select_a_student);
                return;
            }
            var validator = _amount_validator;
            // A missing balance counts as zero; for example, a balance of 150 sets Max to 150, and
            // that same 150 becomes the prefilled amount below.
            validator.Max = (await App.Get<InvoiceItemClient>().Balance(invoiceItemId, studentId))?.Value ?? 0;
            if (_amount_validator.Max <= 0)
            {
                App.CloseForm(this);
                await App.ShowError(Lang.Fees_already_paid);
                return;
            }
            var client = (InvoiceItemModel)await App.Get<InvoiceItemClient>().ByIdAsync(invoiceItemId);
            SubTitle = string.Format(Lang.Payment_of__0_, client!.Name);
            this._form.DataContext = new CreatePaymentForm()
            {
                ItemId = invoiceItemId,
                OwnerId = student?.AccountId,
                SchoolId = App.Settings.Account.SchoolId,
                Amount = new()
                {
                    Currency = App.Settings.Account.Preference.Culture.Currency,
                    Country = App.Settings.Account.Preference.Culture.Country,
                    Value = _amount_validator.Max
                },
                IsPaidBy = student?.Account.FullName,
                Method = PaymentMethod.Cash,
                Number = await App.Get<PaymentClient>().NextNumberAsync()
            };
        });
    }
    protected override void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        // Save runs only after the user accepts the prompt, and any exception it throws is shown
        // as an error instead of propagating.
        App.Ask(Lang.Are_you_sure_to_confirm__, null, Lang.PAY, async () =>
        {
            try
            {
                await Save<PaymentClient, Platform.ViewModels.Finances.Payments.PaymentModel,
                    CreatePaymentForm, Platform.ViewModels.Finances.Payments.Forms.UpdatePaymentForm>(_form);
            }
            catch (Exception ex)
            {
                await App.ShowError(ex);
            }
        });
    }

    private void Method_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A null selection is skipped because unboxing null to PaymentMethod would throw.
        if (((ComboBox)e.Source).SelectedValue == null)
            return;
        // Each listed method collapses _row_1 and _row_2 to zero height, which hides _box1 and
        // _box2; any other value leaves the rows unchanged.
        switch ((PaymentMethod)((ComboBox)e.Source)!.SelectedValue)
        {
            case PaymentMethod.Cash:
                _row_1.Height = new(0);
                _row_2.Height = new(0);
                break;
            case PaymentMethod.CreditCard:
                _row_1.Height = new(0);
                _row_2.Height = new(0);
                break;
            case PaymentMethod.Bank:
                _row_1.Height = new(0);
                _row_2.Height = new(0);
                break;
            default:
                break;
        }
    }
}
