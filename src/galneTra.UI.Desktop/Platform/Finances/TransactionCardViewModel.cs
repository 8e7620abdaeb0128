/*
 * Backs a finance card that lists up to 100 account books of the current workspace, selects one,
 * and shows its balances and a pending payment transfer count for a date range. Changing
 * AccountBook, StartOn or EndsOn calls Refresh, which runs a combined command of three balance
 * queries plus the count query. These commands return Tasks, so the balance subscriber awaits them
 * itself and drops results that a newer refresh has replaced. The total balance ignores the date
 * range; the direct and period balances use it.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ReactiveUI;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.Scheduling;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Platform.Finances
{
    /// <summary>
    /// Transaction card view model.
    /// </summary>
    public sealed class TransactionCardViewModel : ReactiveListView<AccountBookModel, AccountBookClient>
    {
        #region Fields

        private AccountBookModel _accountBook;
        private DateTime _startOn, _endsOn;
        /// <summary>
        /// Built with ReactiveCommand.Create over an async lambda, so the command's output is the
        /// Task itself: execution ends as soon as the Task exists, not when the count arrives.
        /// </summary>
        private readonly ReactiveCommand<Unit, Task<int?>?> _queuePaymentTransferCountCmd;
        private readonly CombinedReactiveCommand<Unit, Task<BalanceModel>?> _balanceCmd;
        private int? _queuePaymentTransferCount;
        private BalanceModel _directBalance;
        private BalanceModel _periodBalance;
        private BalanceModel _totalBalance;
        private MoneyModel _finalBalance;
        /// <summary>
        /// Holds the most recent combined result list; it is compared by reference to tell whether
        /// awaited results are still current.
        /// </summary>
        private object? _latestBalance;

        #endregion

        /// <summary>
        /// Create a new instance of transaction card.
        /// </summary>
        public TransactionCardViewModel()
        {
            _startOn = DateTime.Today.AddDays(-7);
            // Tomorrow minus one tick is the last instant of today, so the default range covers
            // the past seven days through the end of today.
            _endsOn = DateTime.Today.AddDays(1).AddTicks(-1);

            Title = R.Transaction;
            var finances = this.Get<FinanceClient>();
            Command = Of(() => this.Get<AccountBookClient>().All(false,
                    e => e.OrganizationId = App.Settings.Workspace.Id,
                    e => e.Take = 100), this.WhenAnyValue(e => e.StartOn, e => e.EndsOn)
                .Select(e =>
                    {
                        // A DateTime.MinValue date, the default value, blocks loading and marks
                        // the card Empty instead of querying with an open range.
                        if (e.Item1 != DateTime.MinValue && e.Item2 != DateTime.MinValue) return true;
                        UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Empty;
                        return false;
                    }),
                null,
                () => AccountBook = Items.Any(e => e.Id == _accountBook?.Id) ? _accountBook : Items.FirstOrDefault());

            #region PaymentTransfer

            _queuePaymentTransferCountCmd = ReactiveCommand.Create(async Task<int?>? () =>
            {
                var count = await App.Get<PaymentTransferClient>().Count(App.Settings.Workspace.Account.OrganizationId).NoThrow();
                // A zero or negative count becomes null, so only a positive count is ever stored.
                var pendingCount = count <= 0 ? (int?)null : count;
                QueuePaymentTransferCount = pendingCount;

                return pendingCount;
            });

            #endregion

            #region Balance

            #region Direct

            var directBalanceCmd = ReactiveCommand.Create(async Task<BalanceModel?>? () => await finances.Direct(e =>
            {
                e.AccountBookId = _accountBook.Id;
                e.StartOn = _startOn;
                e.EndsOn = _endsOn.EndOfDay();
            }).NoThrow());

            #endregion

            #region Period

            var periodBalanceCmd = ReactiveCommand.Create(async Task<BalanceModel?>? () => await finances.Balance(e =>
            {
                e.AccountBookId = _accountBook.Id;
                e.StartOn = _startOn;
                e.EndsOn = _endsOn.EndOfDay();
            }).NoThrow());

            #endregion

            #region Total

            // Passes only the book Id, so this balance is not limited to StartOn and EndsOn.
            var totalBalanceCmd = ReactiveCommand.Create(async Task<BalanceModel?>? () => await finances.Balance(e => { e.AccountBookId = _accountBook.Id; }).NoThrow());

            #endregion

            // The order here fixes the result indexes read by the subscriber: 0 is total, 1 is
            // direct, 2 is period.
            _balanceCmd = ReactiveCommand.CreateCombined([totalBalanceCmd, directBalanceCmd, periodBalanceCmd]);

            // The null filter matters because every balance query dereferences _accountBook.Id.
            this.WhenAnyValue(e => e.AccountBook, e => e.StartOn, e => e.EndsOn).ObserveOn(RxSchedulers.TaskpoolScheduler).DistinctUntilChanged().Where(e => e.Item1 != null).Subscribe(_ => Refresh());

            // Failures from both commands are shown on the main thread.
            _balanceCmd.ThrownExceptions.Merge(_queuePaymentTransferCountCmd.ThrownExceptions).ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(async ex => await App.ShowError(ex, true));
            _balanceCmd!.Subscribe(async balance =>
            {
                try
                {
                    if (balance == null) return;

                    // Only the latest refresh's results are shown; an earlier one returning later
                    // is dropped, so the card never shows the previous book or range.
                    _latestBalance = balance;
                    // Each entry is a Task that is still running, so it is awaited here. A slower
                    // earlier refresh can finish after a newer one has started.
                    var total = await balance[0];
                    var direct = await balance[1];
                    var period = await balance[2];
                    if (!ReferenceEquals(balance, _latestBalance)) return;
                    TotalBalance = total;
                    DirectBalance = direct;
                    PeriodBalance = period;

                    // With Balance 100 and Final 25, FinalBalance is 125 in Total's country and
                    // currency. If any of the three is missing, FinalBalance keeps its previous
                    // value.
                    if (TotalBalance is { Balance: not null, Final: not null, Total: not null })
                        FinalBalance = new MoneyModel
                        {
                            Value = TotalBalance.Balance.Value + TotalBalance.Final.Value,
                            Country = TotalBalance.Total.Country,
                            Currency = TotalBalance.Total.Currency
                        };
                }
                catch (Exception ex)
                {
                    await App.ShowError(ex, true);
                }
            });

            #endregion

            // QueuePaymentTransferCount is assigned inside the command body, so this subscriber
            // needs no handler.
            _queuePaymentTransferCountCmd.Subscribe();
            // Calls the base implementation, not the override, so no balances are requested here.
            // They follow once AccountBook becomes non-null through the subscription that calls
            // Refresh.
            base.Refresh();
        }

        #region Properties

        public int? QueuePaymentTransferCount
        {
            get => _queuePaymentTransferCount;
            set => this.RaiseAndSetIfChanged(ref _queuePaymentTransferCount, value);
        }

        public AccountBookModel AccountBook
        {
            get => _accountBook;
            set => this.RaiseAndSetIfChanged(ref _accountBook, value);
        }

        public BalanceModel DirectBalance
        {
            get => _directBalance;
            set => this.RaiseAndSetIfChanged(ref _directBalance, value);
        }

        public BalanceModel PeriodBalance
        {
            get => _periodBalance;
            set => this.RaiseAndSetIfChanged(ref _periodBalance, value);
        }

        public BalanceModel TotalBalance
        {
            get => _totalBalance;
            set => this.RaiseAndSetIfChanged(ref _totalBalance, value);
        }

        public MoneyModel FinalBalance
        {
            get => _finalBalance;
            set => this.RaiseAndSetIfChanged(ref _finalBalance, value);
        }

        public DateTime StartOn
        {
            get => _startOn;
            set => this.RaiseAndSetIfChanged(ref _startOn, value);
        }

        public DateTime EndsOn
        {
            get => _endsOn;
            set => this.RaiseAndSetIfChanged(ref _endsOn, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on each change of book or date range. Because both commands yield Tasks, execution
        /// returns at once and the awaiting happens in the constructor's subscriber.
        /// </summary>
        public override void Refresh()
        {
            // Cleanup runs before the new executions are added to _subscribes.
            Cleanup();
            _subscribes.Add(_balanceCmd.Execute().Subscribe());
            _subscribes.Add(_queuePaymentTransferCountCmd.Execute().Subscribe());
        }

        #endregion
    }
}
