/*
 * Lets the user pick a source account, a target account and an optional date range, lists the
 * source account's payments as checkable rows, and creates a bank transfer for the checked rows
 * after a confirmation prompt. The constructor loads the accounts once and picks the initial
 * selections. After that, any change to the source account or the dates triggers Refresh, which
 * reloads the payment rows. The command becomes available once both accounts are set and differ
 * and at least one row is checked. Executed then submits the transfer and reports either
 * completion or a pending approval.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Core.Processing;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Extensions;
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.ViewModels.Finances.BankTransfers;
using galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using ReactiveUI;
using System.Reactive;

namespace galneTra.UI.Desktop.Views.Finances.BankAccounts
{
    /// <summary>
    ///     Interaction logic for TransferView.xaml
    /// </summary>
    [ObservableObject]
    public partial class TransferView : FormBase<TransferView>, IViewFor, IRefresh
    {
        [ObservableProperty] private BankAccountModel? _fromBankAccount;
        [ObservableProperty] private BankAccountModel? _toBankAccount;
        [ObservableProperty] private DateTime? _startOn;
        [ObservableProperty] private DateTime? _endsOn;

        /// <summary>
        /// Not a generated property, so the setter raises the change event itself. The getter is
        /// also true for an empty list, because All returns true when there are no rows.
        /// </summary>
        public bool AllSelected
        {
            get => _payments.All(e => e.Selected);
            set
            {
                foreach (var item in _payments)
                    item.Selected = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllSelected)));
            }
        }

        /// <summary>
        /// The source list holds only accounts the user may send from, while the target list holds
        /// every loaded account.
        /// </summary>
        [ObservableProperty] private ObservableCollection<BankAccountModel> _fromBankAccounts = new();
        [ObservableProperty] private ObservableCollection<BankAccountModel> _toBankAccounts = new();
        [ObservableProperty] private ObservableCollection<SelectablePaymentItem> _payments = new();

        /// <summary>
        /// The arguments are fallback selections, used only when the current selection is not among
        /// the loaded accounts.
        /// </summary>
        public TransferView(BankAccountModel? fromBankAccount, BankAccountModel? toBankAccount)
        {
            InitializeComponent();
            Tracky.TrackPageView(this);

            Title = Lang.Transfer;
            SubTitle = Lang.Transfer_payments_from_one_bankAccount_account_to_another_ + Environment.NewLine
                       + Lang.When_you_transfer_payments_from_one_bankAccount_account_to_another__the_payments_will_be_removed_from_the_source_bankAccount_account_and_added_to_the_destination_bankAccount_account_ + Environment.NewLine
                       + Lang.The_recipient_bankAccount_account_must_approve_the_transfer_before_it_is_completed_ + Environment.NewLine
                       + Lang.Included_payments_can_t_be_edited_or_deleted_until_the_transfer_is_completed_;

            // After a burst of edits, the 500 ms throttle leaves only the final (source, start,
            // end) tuple. An unchanged tuple is dropped, and nothing loads while no source account
            // is chosen.
            this.WhenAnyValue(e => e.FromBankAccount, e => e.StartOn, e => e.EndsOn)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .Where(e => e.Item1 != null)
                .Subscribe(_ => Refresh());

            // Write permission on transfers also lets the user send from settlement accounts they
            // do not own.
            var canWriteBankAccount = App.Has<BankTransferModel>(EntityAction.Write);

            App.Run(() => App.Get<BankAccountClient>().All(App.Settings.Account.SchoolId), item =>
                {
                    // Because && binds tighter than ||, this reads as "owned by the current staff
                    // member, or (settlement and permitted)".
                    if (item.StaffId == App.Settings.Account.StaffId
                        || item.IsSettlement && canWriteBankAccount)
                        _fromBankAccounts.Add(item);

                    _toBankAccounts.Add(item);
                }, () =>
                {
                    // The current selection is kept only if its Id appears in its own loaded
                    // list (the permitted list for the source). Otherwise the constructor argument
                    // is used, or the first account of that list when that argument is null.
                    FromBankAccount = !_fromBankAccounts.Any(e => e.Id == _fromBankAccount?.Id) ? fromBankAccount ?? _fromBankAccounts.FirstOrDefault() : _fromBankAccount;
                    ToBankAccount = !_toBankAccounts.Any(e => e.Id == _toBankAccount?.Id) ? toBankAccount ?? _toBankAccounts.FirstOrDefault() : _toBankAccount;
                }, () =>
                {
                    _fromBankAccounts.Clear();
                    _toBankAccounts.Clear();
                });
        }

        /// <summary>
        /// The view acts as its own view model, so assigning one is rejected.
        /// </summary>
        public object? ViewModel
        {
            get => this;
            set => throw new NotSupportedException();
        }

        public void Refresh()
        {
            // Filters by school, source account and date range, capped at 1000 payments per load.
            // Each payment arrives already checked.
            App.Run(() => App.Get<PaymentClient>().All(App.Settings.Account.SchoolId, true,
                    e => { e.SchoolId = App.Settings.Account.SchoolId; },
                    e => { e.BankAccountId = _fromBankAccount?.Id; },
                    e => { e.StartOn = _startOn; },
                    e => { e.EndsOn = _endsOn; },

                    e => { e.Take = 1000; }),
                item => { _payments.Add(new SelectablePaymentItem(item, true)); },
                () =>
                {
                    // Re-checks every row and raises AllSelected so a bound header checkbox
                    // reflects the fresh list.
                    AllSelected = true;

                    UxState = _payments.Any() ? UxState.Data : UxState.Empty;
                }, () => { _payments.Clear(); });
        }

        protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            base.CanExecute(sender, e);

            // For example, choosing the same account on both sides disables the command even when
            // rows are checked.
            e.CanExecute = e.CanExecute
                           && _fromBankAccount != null
                           && _toBankAccount != null
                           && _fromBankAccount.Id != _toBankAccount.Id
                           && _payments.Any(v => v.Selected);

            e.Handled = true;
        }

        protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
        {
            // Copying the checked rows into a list keeps the prompt and the submitted transfer in
            // agreement, even if checkboxes change while the prompt is open.
            var selectedPayments = _payments.Where(e => e.Selected).ToList();
            if (!selectedPayments.Any())
            {
                await App.ShowError(Lang.Please_select_at_least_one_payment_to_transfer_);
                return;
            }

            var title = Lang.Transfer;
            // The prompt shows the count and the summed amount, so checked rows of 50, 20 and 30
            // read as 3 payments worth 100.
            App.Ask(string.Format(Lang.This_will_transfer__0__payments_worth__1__2_from__3__to__4__,
                selectedPayments.Count,
                selectedPayments.Sum(e => e.Item.Amount), Environment.NewLine,
                _fromBankAccount.Name, _toBankAccount.Name) + Environment.NewLine + Lang.Are_you_sure_you_want_to_continue_,
                title, null, async void () =>
                {
                    try
                    {
                        // Payment Ids go into a set, so a payment appears at most once in the
                        // request.
                        var item = await App.Get<BankTransferClient>().AddAsync(new CreateBankTransferForm
                        {
                            SourceId = FromBankAccount.Id,
                            TargetId = ToBankAccount.Id,
                            Items = selectedPayments.Select(e => e.Item.Id).ToHashSet()
                        });

                        // The staff record only supplies a name for the approval message, and the
                        // null-conditional accesses let the message still be built without it.
                        var staff = await App.Get<StaffClient>().ByIdAsync(item?.Target?.StaffId).NoThrow();

                        // When the source account's staff member also owns the target account, the
                        // transfer is reported as completed. Otherwise it is reported as awaiting
                        // that staff member's approval.
                        App.ShowSuccess(_fromBankAccount?.StaffId == item?.Target?.StaffId
                            ? string.Format(Lang.The__0__is_successfully_completed_, Lang.Transfer.ToLower())
                            : string.Format(Lang.The__0__is_successfully_submitted_to__1__for_approval_, Lang.Transfer.ToLower(), staff?.Account?.FullName));

                        // The form closes only on success. On an exception the error is shown and
                        // the form stays open.
                        App.CloseForm(this);
                    }
                    catch (Exception ex)
                    {
                        await App.ShowError(ex);
                    }
                });
        }
    }
}
