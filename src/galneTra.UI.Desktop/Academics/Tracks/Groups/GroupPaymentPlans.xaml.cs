/*
 * A WPF user control that shows a group's payment plans and their invoices in a tree, and lets the
 * user add, edit, delete and print from it. ViewModel is taken from DataContext each time it
 * changes, or is built from a client assigned through Client. When a view model raises OnLoaded,
 * the first tree item is expanded. GroupId and CampaignId read from and write to the view model.
 * Each row handler takes its row's data from the parent of the clicked element, then opens a form
 * or calls a delete client, and then calls Refresh, which reloads the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Platform.Documents;
using galneTra.UI.Desktop.Platform.Finances.Crud;
using galneTra.UI.Desktop.Shared;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups
{
    /// <summary>
    /// Interaction logic for GroupPaymentPlans.xaml
    /// </summary>
    public partial class GroupPaymentPlans : UserControl, IViewFor<GroupPaymentPlanViewModel>, IRefresh
    {
        public readonly static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(GroupPaymentPlanViewModel), typeof(GroupPaymentPlans), new PropertyMetadata(default(GroupPaymentPlanViewModel)));
        
        public GroupPaymentPlans()
        {
            InitializeComponent();

            WpfLogger.TrackPageView<GroupPaymentPlans>(this);

            // Runs on every DataContext change: a DataContext that is not a
            // GroupPaymentPlanViewModel sets ViewModel to null, and each new view model gets its
            // own OnLoaded subscription.
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as GroupPaymentPlanViewModel;
                if (ViewModel is not null)
                    ViewModel.OnLoaded += (_, _) => TreeViewHelper.OpenFirstItem(_main_three);
            };

            // The callback refreshes whether or not the form was cancelled, while the button
            // handlers check IsCancelled first.
            _state.OnLeftClick += async () => await App.ShowForm(new AddPaymentPlan(GroupId, CampaignId), _ => Refresh());
        }

        public Id GroupId
        {
            // Gives Id.Empty while no view model is attached.
            get => this.ViewModel?.GroupId ?? Id.Empty;
            // The setter has no null check, so a view model must be attached before GroupId or
            // CampaignId is assigned.
            set => this.ViewModel.GroupId = value;
        }

        public Id CampaignId
        {
            get => this.ViewModel?.CampaignId ?? Id.Empty;
            set => this.ViewModel.CampaignId = value;
        }

        public void Refresh() => ViewModel?.Refresh();

        async void AddFees_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupPaymentPlans>(this);

            // The casts need the sender and its parent to be FrameworkElements, and the parent's
            // DataContext is the row. The handler returns quietly unless that row is a payment
            // plan.
            if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not GroupPaymentPlanModel groupPaymentPlanModel)
                return;

            // The new invoice is tied to the clicked plan's PaymentPlanId and to the current group
            // and campaign.
            await App.ShowForm(
                    new AddInvoice(paymentPlanId: groupPaymentPlanModel.PaymentPlanId, groupId: GroupId, campaignId: CampaignId),
                    args =>
                    {
                        if (args.IsCancelled)
                            return;
                        Refresh();
                    });
        }

        async void Update_Fees_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupPaymentPlans>(this);

            // Here the row must be an InvoiceModel, not a plan.
            if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not InvoiceModel invoiceModel)
                return;

            // For an edit only the invoice id is passed; group and campaign are not supplied.
            await App.ShowForm(
                new AddInvoice(idEdit: invoiceModel.Id),
                args =>
                {
                    if (args.IsCancelled)
                        return;
                    Refresh();
                });
        }

        async void AddInvoice_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupPaymentPlans>(this);

            // Opens the same payment plan form as _state's left click, but refreshes only when the
            // form was not cancelled.
            await App.ShowForm(
                new AddPaymentPlan(GroupId, CampaignId),
                async args =>
                {
                    if (args.IsCancelled)
                        return;
                    Refresh();
                });
        }

        async void Delete_Invoice_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupPaymentPlans>(this);

            if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not GroupPaymentPlanModel invoiceModel)
                return;

            // The plan's Id goes to GroupPaymentPlanClient, and ShowResult is given the deletion
            // message. Refresh runs after the awaited call returns.
            await App.Get<GroupPaymentPlanClient>().DeleteByIdAsync(invoiceModel.Id).ShowResult(R.GroupBills_deleted_successfully);
            Refresh();
        }

        async void Delete_Fees_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupPaymentPlans>(this);

            if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not InvoiceModel invoiceModel) return;

            // Same flow as the plan delete, but removes a single invoice through InvoiceClient.
            await App.Get<InvoiceClient>().DeleteByIdAsync(invoiceModel.Id).ShowResult(R.GroupBills_deleted_successfully);
            Refresh();
        }

        async void Update_Invoice_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupPaymentPlans>(this);

            if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not GroupPaymentPlanModel invoiceModel) return;


            // Unlike the add handlers, this passes the clicked plan's Id as a third argument.
            await App.ShowForm(
                new AddPaymentPlan(GroupId, CampaignId, invoiceModel.Id),
                args =>
                {
                    if (args.IsCancelled)
                        return;
                    Refresh();
                });
        }

        async void Print_Students_in_Arrears_OnClick(object sender, RoutedEventArgs a)
        {
            try
            {
                WpfLogger.TrackClick<GroupPaymentPlans>(this);
                 // A factory lambda is passed rather than a built viewer, and the two QueryFilter
                 // actions set the report's campaign and group from the current properties.
                 await App.ShowForm(
                () => new ReportViewer(
                    reportNumber: "Finance.StudentsInArrear",
                    title: R.List_of_students_in_arrears,
                    subTitle: string.Empty,
                    new Action<QueryFilter>(e => e.CampaignId = CampaignId),
                    new Action<QueryFilter>(e => e.GroupId = GroupId)
                ));
            }
            catch (Exception ex)
            {
                // Any exception from opening the report is shown to the user instead of leaving
                // the async void handler.
                await App.ShowError(ex);

            }
        }

        public new GroupPaymentPlanClient Client
        {
            // Assigning a client builds a new view model as DataContext, and the
            // DataContextChanged handler then sets ViewModel from it.
            set => DataContext = new GroupPaymentPlanViewModel(value);
        }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // The cast accepts null or a GroupPaymentPlanViewModel; any other object throws.
            set => ViewModel = (GroupPaymentPlanViewModel?)value;
        }

        public new GroupPaymentPlanViewModel ViewModel
        {
            // ViewModel is kept in ViewModelProperty, so it can be bound and is shared with
            // IViewFor.ViewModel.
            get => (GroupPaymentPlanViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
