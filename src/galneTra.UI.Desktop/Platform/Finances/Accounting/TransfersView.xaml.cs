/*
 * Lists the current workspace's payment transfers and lets the user approve or cancel each one.
 * Refresh asks PaymentTransferClient for the workspace's transfers, refills the shared Items
 * collection and sets UxState. Each button handler reads the transfer from the clicked element's
 * DataContext, asks for confirmation, calls the client, shows the result and closes this form.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using static galneTra.Academics.WPF.Extensions;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.App.Sdk.Finances;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Platform.Finances.Accounting;

[ObservableObject]
public partial class TransfersView : FormBase<TransfersView, PaymentTransferClient, PaymentTransferModel, PaymentTransferCreateForm, PaymentTransferUpdateForm>, IViewFor, IRefresh
{
    public TransfersView()
    {
        InitializeComponent();
        this.TrackPageView<TransfersView>();

        Title = R.Transfer;
        SubTitle = string.Format(R.View__0__approval_requests, @R.Transfer);

        Refresh();
    }

    [ObservableProperty] private ObservableCollection<PaymentTransferModel> _items = [];

    /// <summary>
    /// Returns the view itself as its view model, and any value assigned is ignored.
    /// </summary>
    public object ViewModel
    {
        get => this;
        set { }
    }

    private void PaymentTransfer_OnApprove_OnClick(object sender, RoutedEventArgs a)
    {
        // A click whose element has no PaymentTransferModel as DataContext returns without doing
        // anything.
        var bankTransfer = (sender as FrameworkElement)?.DataContext as PaymentTransferModel;

        if (bankTransfer is null) return;

        // Target must be an AccountBookUpdateForm or the cast throws; its Name fills the second
        // placeholder, and a line break fills the third.
        var message = string.Format(R.This__0__will_be_approved_and_the_payments_will_be_transferred_to__1__bank_account__2_Are_you_sure_you_want_to_approve_this__3__,
            R.Transfer.ToLower(), ((AccountBookUpdateForm)bankTransfer.Target).Name, Environment.NewLine, R.Transfer.ToLower());

        App.Ask(message, R.Transfer, onYes: async () =>
        {
            await App.Get<PaymentTransferClient>().Approve(bankTransfer.Id).ShowResult(message: string.Format(R.Approve__0__is_successfully_approved_, R.Transfer));
            App.CloseForm(this);
        });
    }

    private void PaymentTransfer_OnCancel_OnClick(object sender, RoutedEventArgs e)
    {
        var bankTransfer = (sender as FrameworkElement)?.DataContext as PaymentTransferModel;

        if (bankTransfer is null) return;

        App.Ask(string.Format(R.Are_you_sure_you_want_to_cancel_this__0__, R.Transfer.ToLower()), R.Transfer, onYes: async () =>
        {
            await App.Get<PaymentTransferClient>().Cancel(bankTransfer.Id).ShowResult(message: string.Format(R.The__0__is_cancelled_successfully_, R.Transfer.ToLower()));
            App.CloseForm(this);
        });
    }

    /// <summary>
    /// The query sets OrganizationId to the current workspace Id. onStarting clears Items so a
    /// repeated Refresh does not duplicate rows, and each returned item is appended.
    /// </summary>
    public void Refresh() => App.Run(() => App.Get<PaymentTransferClient>().All(x => x.OrganizationId = App.Settings.Workspace.Id), item =>
    {
        Items.Add(item);
    }, () =>
    {
        // For example, zero returned transfers leaves Items empty and sets UxState.Empty.
        UxState = Items.Any() ? UxState.Success : UxState.Empty;
    }, onStarting: () => Items.Clear());
}
