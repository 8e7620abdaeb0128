/*
 * Loads the current school's bank transfers into a list whose rows each get approve and cancel
 * buttons. Each button finds its transfer through the row's data context, asks for confirmation,
 * and sends the matching request by transfer Id. It then shows the success text and closes the
 * form. The form serves as its own view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Geo.Standard;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Extensions.Middlewares;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Finances.BankTransfers;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Finances.BankAccounts;

[ObservableObject]
public partial class TransfersView : FormBase<TransfersView>, IViewFor, IActivatableView, IRefresh
{
    /// <summary>
    /// The XAML binds to the generated Items property by walking up to this view, so rows appear as
    /// transfers are added here.
    /// </summary>
    [ObservableProperty] private System.Collections.ObjectModel.ObservableCollection<BankTransferModel> _items = new();

    public TransfersView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        Title        = Lang.Transfer;
        SubTitle =
            string.Format(Lang.View__0__approval_requests, Lang.Transfer);
        // Called here so the list starts loading as soon as the form is built.
        Refresh();
    }

    public void Refresh()
    {
        // Each fetched transfer is appended to Items. The last callback clears the backing list.
        App.Run(
            () => App.Get<BankTransferClient>().All(App.Settings.Account.SchoolId)
            , item =>
            {
                Items.Add(item);
            }
            , onComplete: () =>
            {
                // When no transfer arrived, the state switches to Empty, so the empty state is
                // shown instead of a blank list.
                UxState = Items.Any() ? Platform.Models.Shared.Enums.UxState.Default :
                    Platform.Models.Shared.Enums.UxState.Empty;
            }
            , () => _items.Clear());
    }

    private void BankTransfer_OnApprove_OnClick(object sender, RoutedEventArgs e)
    {
        // The button inherits the row's BankTransferModel as its data context. A click from
        // anything else yields null and is ignored.
        var bankTransfer = (sender as FrameworkElement)?.DataContext as BankTransferModel;
        if (bankTransfer == null)
        {
            return;
        }

        var title = Lang.Transfer;

        App.Ask(
            string.Format(Lang.This__0__will_be_approved_and_the_payments_will_be_transferred_to__1__bank_account__2_Are_you_sure_you_want_to_approve_this__3__,
                Lang.Transfer.ToLower(), bankTransfer.Target.Name, Environment.NewLine, Lang.Transfer.ToLower())
            , title
            , default
            , async () =>
            {
                // The form closes only after the approve call and its message have been awaited,
                // so the list is never refreshed in place.
                await MessagingHandler.ShowConfirmation(
                    App.Get<BankTransferClient>().Approve(bankTransfer.Id),
                    string.Format(Lang.Approve__0__is_successfully_approved_, Lang.Transfer));

                App.CloseForm(this);
            });
    }

    private void BankTransfer_OnCancel_OnClick(object sender, RoutedEventArgs e)
    {
        var bankTransfer = (sender as FrameworkElement)?.DataContext as BankTransferModel;
        if (bankTransfer == null)
        {
            return;
        }

        var title = Lang.Transfer;

        App.Ask(
            string.Format(Lang.Are_you_sure_you_want_to_cancel_this__0__, Lang.Transfer.ToLower())
            , title
            , default
            , async () =>
            {
                // This mirrors approval, except that the request is Cancel.
                await MessagingHandler.ShowConfirmation(
                    App.Get<BankTransferClient>().Cancel(bankTransfer.Id),
                    string.Format(Lang.The__0__is_cancelled_successfully_, Lang.Transfer.ToLower()));

                App.CloseForm(this);
            });
    }

    public object ViewModel
    {
        // Bindings to ViewModel resolve to the view itself, and it can't be replaced.
        get => this;
        set => throw new NotSupportedException();
    }
}
