/*
 * Lists a class group's billing plans in a tree, each plan holding its fee items. Staff can add,
 * edit and delete both, and can print the group's students in arrears as a PDF. The view model is
 * built from the BillingPlanClient passed in Client and reaches ViewModel through
 * DataContextChanged, so Client must come before GroupId or CampaignId are set. Every add, edit or
 * delete ends in Refresh, which reloads the view model and expands the first plan, and expanding
 * any plan collapses the others. Menu handlers find their plan or fee through the DataContext of
 * the menu item's parent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.WPF.Export.Pdf.Economat;
using galneTra.Platform.WPF.Extensions;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Extensions.Middlewares;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using galneTra.UI.Desktop.Views.Finances;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups
{
    /// <summary>
    /// Interaction logic for GroupBillingPlans.xaml
    /// </summary>
    public partial class GroupBillingPlans : UserControl, IViewFor<GroupInvoicesViewModel>, IRefresh
    {
        public GroupBillingPlans()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as GroupInvoicesViewModel;
            };

            // The empty-state action opens the same add-plan form as the corner button, but it
            // refreshes even when the form is cancelled.
            _state.OnActionClick += async () =>
            {
                await App.ShowForm(new AddBillingPlan(GroupId, CampaignId), _ =>
                {
                    Refresh();
                });
            };
        }

        public Id GroupId
        {
            // Reading falls back to Id.Empty while no view model is set; writing has no such
            // fallback.
            get => ViewModel?.GroupId ?? Id.Empty;
            set => ViewModel.GroupId = value;
        }
        
        public Id CampaignId
        {
            get => ViewModel?.CampaignId ?? Id.Empty;
            set => ViewModel.CampaignId = value;
        }

        public void Refresh()
        {
            ViewModel?.Refresh();
            // After the reload, the first plan is opened so one set of fees is visible by default.
            OpenFirstItem();
        }

        private async void AddFees_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick(this);

            // The plus button sits in the plan's DockPanel, so the panel's DataContext is the plan
            // the new fee is added to.
            if (((FrameworkElement)((FrameworkElement)sender).Parent).DataContext is not BillingPlanModel plan)
                return;

            var id = plan.Id;
            var schoolId = GroupId;
            var campaign = CampaignId;

            // The form gets the plan, group and campaign so the new fee is filed under this plan;
            // cancelling skips the reload.
            await App.ShowForm(new AddInvoiceItem(id, groupId: schoolId, campaignId: campaign), args =>
            {
                if (args.IsCancelled)
                    return;

                Refresh();
            });
        }

        private async void Update_Fees_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick(this);

            // A MenuItem's Parent is its ContextMenu, whose DataContext follows the element it was
            // opened on, here the fee's TextBlock.
            if (((FrameworkElement)((MenuItem)sender).Parent).DataContext is not InvoiceItemModel invoice)
                return;

            // Only the fee's Id is passed, so the form edits that fee instead of creating one.
            await App.ShowForm(new AddInvoiceItem(invoiceToUpdateId: invoice.Id), args =>
            {
                if (args.IsCancelled)
                    return;

                Refresh();
            });
        }

        private async void AddInvoice_OnClick(object sender, RoutedEventArgs _)
        {
            Tracky.TrackClick(this);

            await App.ShowForm(new AddBillingPlan(GroupId, CampaignId), async args =>
            {
                if (args.IsCancelled)
                    return;

                Refresh();
            });
        }

        private void OpenFirstItem()
        {
            // Expands the first TreeViewItem found under the tree; an empty tree leaves nothing
            // expanded.
            var first = _main_three.FindVisualChildren<TreeViewItem>().FirstOrDefault();

            if (first is not null)
                first.IsExpanded = true;
        }

        private void _OnExpanded(object sender, RoutedEventArgs _)
        {
            // Collapses every item other than the one just expanded, so at most that plan stays
            // open.
            foreach (var treeViewItem in ((TreeView)sender).FindVisualChildren<TreeViewItem>()
                         .Where(entry => !ReferenceEquals(entry, _.OriginalSource)))
            {
                treeViewItem.IsExpanded = false;
            }
        }

        private async void Delete_Invoice_OnClick(object sender, RoutedEventArgs _)
        {
            Tracky.TrackClick(this);

            if (((FrameworkElement)((MenuItem)sender).Parent).DataContext is not BillingPlanModel plan)
                return;

            // The delete call goes through ShowConfirmation with a success message, and then the
            // tree reloads.
            await App.Get<BillingPlanClient>()
                .DeleteByIdAsync(plan.Id)
                .ShowConfirmation(Lang.GroupBills_deleted_successfully);

            Refresh();
        }

        private async void Delete_Fees_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick(this);

            if (((FrameworkElement)((MenuItem)sender).Parent).DataContext is not InvoiceItemModel invoice)
                return;

            // Same flow as plan deletion, for a single fee, showing the same success message.
            await App.Get<InvoiceItemClient>()
                .DeleteByIdAsync(invoice.Id)
                .ShowConfirmation(Lang.GroupBills_deleted_successfully);

            Refresh();
        }

        private async void Update_Invoice_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick(this);

            if (((FrameworkElement)((MenuItem)sender).Parent).DataContext is not BillingPlanModel plan)
                return;

            // Passing the plan's Id as well makes the add-plan form edit that plan.
            await App.ShowForm(new AddBillingPlan(GroupId, CampaignId, plan.Id), args =>
            {
                if (args.IsCancelled)
                    return;

                Refresh();
            });
        }

        private async void Print_Students_in_Arrears_OnClick(object sender, RoutedEventArgs a)
        {
            try
            {
                Tracky.TrackClick(this);
                // App.Run gets three loaders: the arrears statement filtered by campaign and
                // group, the group itself, and the logo file of the account's school. It also gets
                // a callback that receives their results as one tuple in that order.
                App.Run(() => App.Get<FinanceClient>().StatementBySchool(e =>
                    {
                        e.CampaignId = CampaignId;
                    }, e =>
                    {
                        e.GroupId = GroupId;
                    }), () => App.Get<GroupClient>().ByIdAsync(GroupId), () =>
                    App.Get<FileClient>().Download(App.Settings.Account.Schools
                        .First(v => v.Id == ((CreateAccountForm)App.Settings.Account).SchoolId).LogoId),
                    result =>
                    {
                        var (arrears, group, lo) = result;

                        // The PDF builder takes the statement, the group and the logo, and a toast
                        // appears only when Export returns true.
                        if (App.Get<StudentsInArrearPdfBuilder>()
                            .With(arrears)
                            .With(group)
                            .With(lo)
                            .Export())
                        {
                            App.ShowToast(Lang.Financial_statement_saved_successfully_);
                        }
                    });
            }
            catch (Exception e)
            {
                // Errors raised while starting the print are shown to the user instead of escaping
                // the async void handler.
                await App.ShowError(e, true);
            }
        }

        public BillingPlanClient Client
        {
            set
            {
                // Each assignment builds a fresh view model and makes it the DataContext, which
                // the constructor's handler copies into ViewModel.
                DataContext = new GroupInvoicesViewModel(value);
            }
        }

        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (GroupInvoicesViewModel)value; }

        /// <inheritdoc />
        public GroupInvoicesViewModel ViewModel {
            get => (GroupInvoicesViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        /// <summary>
        /// Backing store for ViewModel, registered with a null default.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(GroupInvoicesViewModel), typeof(GroupBillingPlans),
                new PropertyMetadata(default(GroupInvoicesViewModel)));
    }
}
