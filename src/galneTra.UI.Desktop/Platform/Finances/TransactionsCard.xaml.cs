/*
 * Shows the transactions of one account book for a date window, building its
 * TransactionCardViewModel only when its visibility first changes. Until then the AccountBook,
 * StartOn and EndsOn setters keep values in backing fields, which seed the view model; after that
 * they also forward to it, and the getters prefer the view model's values. A throttled watch on
 * book and dates raises DateSelectionChanged. An OperationHub subscription refreshes the view
 * model on account-book or transfer operations; it is dropped when the card is hidden or disposed
 * and recreated when it is shown.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Finance;
using galneTra.UI.Desktop.Platform.Finances.Accounting;
using galneTra.UI.Desktop.Shared.Extensions;
using ReactiveUI;
using PaymentMethod = galneTra.Platform.ViewModels.Finance.PaymentMethod;

namespace galneTra.UI.Desktop.Platform.Finances;

/// <summary>
/// Interaction logic for TransactionsCard.xaml
/// </summary>
[SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
[SuppressMessage("ReSharper", "ConvertIfStatementToNullCoalescingAssignment")]
public partial class TransactionsCard : UserControl, IViewFor<TransactionCardViewModel>, IRefresh, IDisposable
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register
    (
        nameof(ViewModel), propertyType: typeof(TransactionCardViewModel), ownerType: typeof(TransactionsCard)
    );

    private bool _isReady;
    private AccountBookModel? _accountBook;
    private DateTime _startOn;
    private DateTime _endsOn;
    private Disposable? _hubDisposable;

    public TransactionsCard()
    {
        // The default window runs from seven days ago to the last tick of today: if today is the
        // 10th, that is the 3rd at 00:00 through the 10th at 23:59:59.9999999.
        _startOn = DateTime.Today.AddDays(-7);
        _endsOn = DateTime.Today.AddDays(1).AddTicks(-1);
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // Setup runs once, on the first time the control becomes visible; hiding it only stops the
        // hub subscription, and showing it again subscribes to the hub anew.
        this.IsVisibleChanged += (_, _) =>
        {
            if (!IsVisible)
            {
                // Dropping the subscription while hidden stops hub events from calling Refresh
                // until the card is shown again.
                _hubDisposable?.Dispose();
            }

            // Once _isReady is set, later visibility changes return here and never rebuild the
            // view model; only the hub subscription is restored when shown again.
            if (_isReady)
            {
                if (IsVisible)
                {
                    _hubDisposable = App.Get<OperationHub>()
                        .On(predicate: e => e.Entity == EntityKind.Of<AccountBookModel>()
                                            || e.Entity == EntityKind.Of<PaymentTransferModel>(),
                            action: _ => Dispatcher.InvokeAsync(Refresh));
                }

                return;
            }

            if (IsVisible)
            {
                _isReady = true;
            }

            // Before the view model exists, EndsOn reads the _endsOn field.
            _to_picker.DisplayDateEnd = EndsOn;

            // [user-control-binding]
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as TransactionCardViewModel;
            };
            // The DataContextChanged handler is attached first, so this assignment also fills
            // ViewModel; the view model starts from the backing fields, so values set before setup
            // carry over.
            DataContext = new TransactionCardViewModel
            {
                AccountBook = _accountBook,
                StartOn = _startOn,
                EndsOn = _endsOn,
            };

            // Throttle waits for 500 ms without changes on the main-thread scheduler, so quick
            // edits raise one event. Where drops triples until a book and both dates are set, and
            // DistinctUntilChanged skips a repeat of the same triple.
            this.WhenAnyValue(
                    property1: e => e.ViewModel.AccountBook,
                    property2: e => e.ViewModel.StartOn,
                    property3: e => e.ViewModel.EndsOn)
                .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
                .Where(l =>
                {
                    return l.Item1 != null && l.Item2 != default && l.Item3 != default;
                })
                .DistinctUntilChanged()
                .Subscribe(_ => { DateSelectionChanged?.Invoke(sender: this, e: new(AccountBook.Id)); });
            // Events for account books or payment transfers queue Refresh through the Dispatcher,
            // so it runs on the UI thread.
            _hubDisposable = App.Get<OperationHub>()
                .On(predicate: e => e.Entity == EntityKind.Of<AccountBookModel>()
                                    || e.Entity == EntityKind.Of<PaymentTransferModel>(),
                    action: _ => Dispatcher.InvokeAsync(Refresh));
        };
    }

    public event EventHandler<AccountBookModel>? OnAccountBookChanged;
    public event EventHandler<EventArgs<Id>>? DateSelectionChanged;

    public AccountBookModel? AccountBook
    {
        get => ViewModel?.AccountBook ?? _accountBook;
        set
        {
            _accountBook = value;
            if (ViewModel != null)
            {
                ViewModel.AccountBook = value;
            }
        }
    }

    public DateTime StartOn
    {
        get => ViewModel?.StartOn ?? _startOn;
        set
        {
            _startOn = value;
            if (ViewModel != null)
            {
                ViewModel.StartOn = value;
            }
        }
    }

    public DateTime EndsOn
    {
        get
        {
            return ViewModel?.EndsOn ?? _endsOn;
        }
        set
        {
            // An end date on today is widened to the end of the day, so the 10th at 00:00 becomes
            // the 10th at 23:59:59.9999999. Other dates are stored unchanged.
            if (value.Date == DateTime.Today)
            {
                value = DateTime.Today.AddDays(1).AddTicks(-1);
            }

            _endsOn = value;
            if (ViewModel != null)
            {
                ViewModel.EndsOn = value;
            }
        }
    }


    private void OnTransfers_OnClick(object sender, RoutedEventArgs e)
    {
        // The transactions are reloaded once the transfers form closes.
        App.ShowForm(new TransfersView(), onClosed: () => { ViewModel?.Refresh(); });
    }

    private void AccountBooks_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first added AccountBookModel counts; a selection with none, such as a cleared
        // one, raises nothing.
        if (e.AddedItems.OfType<AccountBookModel>().FirstOrDefault() is not { } model)
        {
            return;
        }

        OnAccountBookChanged?.Invoke(sender: this, e: model);
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // Any value that is not a TransactionCardViewModel makes the cast throw
        // InvalidCastException.
        set => ViewModel = (TransactionCardViewModel)value!;
    }

    public TransactionCardViewModel? ViewModel
    {
        get => (TransactionCardViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public void Dispose()
    {
        _accountBook?.Dispose();
        _hubDisposable?.Dispose();
    }
}
