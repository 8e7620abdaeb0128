/*
 * Lists a staff member's paychecks in a tree and lets the user add, pay, cancel payment on or
 * delete each one through a shared context menu. The constructor creates the view model, and every
 * DataContext change copies it into the ViewModel dependency property. StaffId is forwarded to
 * that view model. Every data-changing action ends with Refresh, which reloads the view model. The
 * menu items are addressed by position (0 Pay, 1 Cancel payment, 2 Delete), so their XAML order
 * matters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.Payments.Forms;
using galneTra.Platform.ViewModels.Hr.Paychecks;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using galneTra.UI.Desktop.Views.Finances.Payments;

namespace galneTra.UI.Desktop.Views.Staffs.Payroll;

public partial class PaychecksView : UserControl, IViewFor<PaychecksViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel),
        typeof(PaychecksViewModel),
        typeof(PaychecksView),
        new PropertyMetadata(null));

    public PaychecksView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        // Subscribed before DataContext is assigned below, so the initial view model also reaches
        // the ViewModel property.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as PaychecksViewModel;
        };

        DataContext = new PaychecksViewModel();

        // The state control's action button opens the same add-paycheck form as the Add button.
        _state.OnActionClick += async delegate()
        {
            await App.ShowForm(new AddPaycheck(StaffId), _ =>
            {
                Refresh();
            });
        };
    }

    /// <summary>
    /// Requires a non-null ViewModel, which holds while DataContext stays a PaychecksViewModel.
    /// </summary>
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this, nameof(Delete_OnClick));
        // The menu's PlacementTarget is the Grid from the item template, and its DataContext is
        // the clicked PaycheckModel.
        var item = ((((MenuItem)sender).Parent as ContextMenu)!.PlacementTarget as Grid)!.DataContext;
        if (item is not PaycheckModel paycheck)
        {
            return;
        }

        var message = Lang.PaychecksView_Are_you_sure_to_delete_ +
                      paycheck.Name + " " +
                      Lang._QuestionMarq;

        // Deletion runs only after the user confirms. On failure the error is shown and the list
        // is not refreshed.
        App.Ask(message, null, Lang.Delete.ToUpper(), async void () =>
        {
            try
            {
                await App.Get<PaycheckClient>().DeleteByIdAsync(paycheck.Id);
                Refresh();
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        });
    }

    private async void Add_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddPaycheck(StaffId), _ =>
        {
            Refresh();
        });
    }

    private void PayContext_OnOpened(object sender, RoutedEventArgs e)
    {
        // Over anything that isn't a paycheck, all three items are hidden.
        if ((((ContextMenu)sender).PlacementTarget as Grid)?.DataContext is not PaycheckModel paycheck)
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Collapsed;
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Collapsed;
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(2)).Visibility = Visibility.Collapsed;
            e.Handled = true;
            return;
        }

        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Visible;
        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Visible;
        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(2)).Visibility = Visibility.Visible;

        if (paycheck.IsPaid)
        {
            ((MenuItem)((ContextMenu)sender).Items.GetItemAt(0)).Visibility = Visibility.Collapsed;
            return;
        }

        ((MenuItem)((ContextMenu)sender).Items.GetItemAt(1)).Visibility = Visibility.Collapsed;
    }

    private async void Paycheck_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this, nameof(Paycheck_OnClick));
        // Pay and Cancel payment both route here, and IsPaid decides the action, matching the item
        // PayContext_OnOpened left visible.
        var paycheck = ((MenuItem)sender)?.DataContext as PaycheckModel;
        if (paycheck is null)
        {
            return;
        }

        try
        {
            if (!paycheck.IsPaid)
            {
                // An unpaid paycheck opens a payment form pre-filled as a cash payment of the full
                // Total, linked by PaycheckId. The next payment number is fetched from the server
                // before the form opens.
                var search = new CreatePaymentForm
                {
                    PaycheckId = paycheck.Id,
                    SchoolId = App.Settings.Account.SchoolId,
                    Method = PaymentMethod.Cash,
                    Amount = paycheck.Total,
                    Number = await App.Get<PaymentClient>().NextNumberAsync()
                };

                await App.ShowForm(new AddPayment(search), _ =>
                {
                    Refresh();
                });
            }
            else
            {
                // A paid paycheck has its linked payment deleted by PaymentId; the paycheck itself
                // remains.
                await App.Get<PaymentClient>().DeleteByIdAsync(paycheck.PaymentId);
                Refresh();
            }
        }
        catch (Exception e)
        {
            await App.ShowError(e);
        }
    }

    /// <summary>
    /// Null-tolerant, so it can run before a view model is attached.
    /// </summary>
    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    /// <summary>
    /// Untyped ReactiveUI access. Assigning anything other than a PaychecksViewModel throws
    /// InvalidCastException.
    /// </summary>
    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (PaychecksViewModel)value;
    }

    public PaychecksViewModel ViewModel
    {
        get => (PaychecksViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
