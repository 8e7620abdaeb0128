/*
 * Lets the user move selected payments from one account book to another. The constructor fills the
 * source and destination book lists and picks the starting books. It also watches the source book
 * and date range, reloading payments through Refresh after a half-second pause. Refresh loads up
 * to 100 payments, all preselected. CanExecute enables submitting only for two different books
 * with at least one selected payment, and Executed asks for confirmation, posts a transfer of the
 * selected payment ids and closes the form on success.
 */
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Finances;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Security;

namespace galneTra.UI.Desktop.Platform.Finances.Accounting;

[ObservableObject]
public partial class TransferView : FormBase<TransferView, PaymentTransferClient, PaymentTransferModel, PaymentTransferCreateForm, PaymentTransferUpdateForm>, IViewFor, IRefresh
{
    [ObservableProperty]
    private DateTime? _endsOn;

    [ObservableProperty]
    private AccountBookModel _fromAccountBook;

    [ObservableProperty]
    private ObservableCollection<AccountBookModel> _fromAccountBooks = [];

    [ObservableProperty]
    private ObservableCollection<SelectablePaymentItem> _payments = [];

    [ObservableProperty]
    private DateTime? _startOn;

    [ObservableProperty]
    private AccountBookModel _toAccountBook;

    [ObservableProperty]
    private ObservableCollection<AccountBookModel> _toAccountBooks = [];


    public TransferView(AccountBookModel? fromAccountBook, AccountBookModel? toAccountBook)
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Title = R.Transfer;
        SubTitle = $"{R.Transfer_payments_from_one_accountBook_account_to_another_}{System.Environment.NewLine}{R.When_you_transfer_payments_from_one_accountBook_account_to_another__the_payments_will_be_removed_from_the_source_accountBook_account_and_added_to_the_destination_accountBook_account_}{System.Environment.NewLine}{R.The_recipient_accountBook_account_must_approve_the_transfer_before_it_is_completed_}{System.Environment.NewLine}{R.Included_payments_can_t_be_edited_or_deleted_until_the_transfer_is_completed_}{System.Environment.NewLine}{R.Invoice_payments_will_go_to_their_respective_linked_accounting_books_}";

        // Throttle waits until the book and both dates have been unchanged for 500 ms, so one date
        // edit or book switch causes one reload; emissions with no source book are dropped.
        this.WhenAnyValue(e => e.FromAccountBook, e => e.StartOn, e => e.EndsOn).Throttle(System.TimeSpan.FromMilliseconds(500))
            .DistinctUntilChanged().Where(e => e.Item1 is not null).Subscribe(_ => Refresh());

        // Read once, so every loaded book is tested against the same permission result.
        var canWriteAccountBook = App.Has<PaymentTransferModel>(EntityAction.All);
        App.Run<AccountBookModel>(() =>
                App.Get<AccountBookClient>().All(true, e => { e.OrganizationId = App.Settings.Workspace.Id; },
                    e => { e.Take = 100; }),
            item =>
            {
                // A book may be a source only if it is the user's own, or is the workspace's book
                // and the user has full transfer rights, and it allows outgoing transfers; any
                // book allowing incoming transfers is a destination, so a book can appear in both
                // lists.
                if (item.IsMine || (item.Id == App.Settings.Workspace.AccountBookId && canWriteAccountBook))
                    if (item.AllowsTransfersOut)
                        FromAccountBooks.Add(item);
                if (item.AllowsTransfersIn) ToAccountBooks.Add(item);
            }, () =>
            {
                // Keeps the current choice if it is still in the loaded list, otherwise takes the
                // constructor argument, then the first book; with an empty list and no argument
                // this assigns null.
                FromAccountBook = FromAccountBooks.Any(e => e.Id == _fromAccountBook?.Id)
                    ? _fromAccountBook
                    : fromAccountBook ?? FromAccountBooks.FirstOrDefault()!;
                ToAccountBook = ToAccountBooks.Any(e => e.Id == _toAccountBook?.Id)
                    ? _toAccountBook
                    : toAccountBook ?? ToAccountBooks.FirstOrDefault()!;
            }, () =>
            {
                FromAccountBooks.Clear();
                ToAccountBooks.Clear();
            });
    }


    /// <summary>
    /// True when every payment is selected, including when the list is empty; setting it pushes the
    /// value to every item and raises the change so a bound header checkbox updates.
    /// </summary>
    public bool AllSelected
    {
        get => Payments.All(e => e.Selected);
        set
        {
            foreach (var e in Payments) e.Selected = value;

            PropertyChanged?.Invoke(this, new(nameof(AllSelected)));
        }
    }


    /// <summary>
    /// The view is its own view model; assigned values are ignored.
    /// </summary>
    public object? ViewModel { get => this; set { } }


    protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        base.CanExecute(sender, e);
        // The backing fields are checked for null before the Ids are compared, and choosing the
        // same book on both sides keeps the command disabled.
        e.CanExecute = e.CanExecute && _fromAccountBook is not null && _toAccountBook is not null && FromAccountBook.Id != ToAccountBook.Id &&
                       Payments.Any(v => v.Selected);
        e.Handled = true;
    }


    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        // Taken once so the count, total and ids in the prompt and the request all come from the
        // same snapshot.
        var selectedPayments = Payments.Where(e => e.Selected).ToList();
        if (!selectedPayments.Any()) await App.ShowError(R.Please_select_at_least_one_payment_to_transfer_);

        // For example, payments of 10, 20 and 30 give a count of 3 and a total of 60, followed by
        // a line break and the two book names.
        App.Ask(
            $"{string.Format(R.This_will_transfer__0__payments_worth__1__2_from__3__to__4__, selectedPayments.Count, selectedPayments.Sum(e => e.Item.Amount), System.Environment.NewLine, FromAccountBook.Name, ToAccountBook.Name)}{System.Environment.NewLine}{R.Are_you_sure_you_want_to_continue_}",
            R.Transfer, null, async void () =>
            {
                try
                {
                    // The footer shows busy during the request; the finally block restores it
                    // whether or not AddAsync throws.
                    _footer.IsBusy = true;
                    _footer.UxState = UxState.Enabled;
                    var transfer = await App.Get<PaymentTransferClient>().AddAsync(new()
                    {
                        SourceId = FromAccountBook.Id, TargetId = ToAccountBook.Id,
                        Items = selectedPayments.Select(e => e.Item.Id).ToObservableHashSet()
                    });
                    // Reported as completed only when the source book and the returned target are
                    // both the user's own; otherwise it names the target book as the approver.
                    App.ShowSuccess((FromAccountBook?.IsMine ?? false) && transfer?.Target?.IsMine == true
                        ? string.Format(R.The__0__is_successfully_completed_, R.Transfer.ToLower())
                        : string.Format(R.The__0__is_successfully_submitted_to__1__for_approval_, R.Transfer.ToLower(),
                            transfer?.Target?.Name));
                    App.CloseForm(this);
                }
                catch (System.Exception e)
                {
                    // The form stays open after an error so the user can retry.
                    await App.ShowError(e, true);
                }
                finally
                {
                    _footer.IsBusy = false;
                    _footer.UxState = UxState.Default;
                }
            });
    }


    public void Refresh()
    {
        // Loads at most 100 payments from the current source book within the date range, each
        // wrapped as already selected.
        App.Run<PaymentModel>(() =>
                App.Get<PaymentClient>().All(true, e => { e.AccountBookId = FromAccountBook?.Id; },
                    e => e.StartOn = StartOn, e => e.EndsOn = EndsOn, e => e.Take = 100), item => Payments.Add(new(item, true)),
            () =>
            {
                // Reselects every loaded item and shows the empty state when nothing was found.
                AllSelected = true;
                UxState = Payments.Any() ? UxState.Default : UxState.Empty;
            }, () => Payments.Clear());
    }
}
