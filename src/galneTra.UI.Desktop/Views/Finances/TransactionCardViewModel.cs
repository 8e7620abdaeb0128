/*
 * Shows a finance summary for one bank account over a date range. On construction it loads the
 * school's bank accounts and selects one. Any later change to the account or either date refreshes
 * six money figures and the queued-transfer count. Each figure is fetched by its own command, and
 * each command writes its result into the matching property as its request completes, unless a
 * newer refresh has started since.
 */
using System;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;
using static galneTra.App.Sdk.Client;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Views.Finances;

public sealed class TransactionCardViewModel : ReactiveListView<BankAccountModel>
{
	/// <summary>
	/// Holds null instead of zero or a negative count, so a value is present only when transfers
	/// are actually queued.
	/// </summary>
	private int? _queueBankTransferCount;

	private BankAccountModel? _bankAccount;

	private MoneyModel _periodIncome;
	private MoneyModel _periodExpenses;
	private MoneyModel _periodSchoolFee;
	private MoneyModel _periodSalaries;
	private MoneyModel _periodBalance;
	private MoneyModel _totalBalance;
	private int _refreshVersion;
		
	/// <summary>
	/// Default range is the last seven days through the end of today: if today is the 10th, start
	/// is the 3rd at 00:00 and end is the 10th at 23:59:59.9999999.
	/// </summary>
	private DateTime _startOn = DateTime.Today.AddDays(-7);
	private DateTime _endsOn = DateTime.Today.AddDays(1).AddTicks(-1);

	/// <summary>
	/// Each inner command runs until its request returns and sets its property then, so a failed
	/// request surfaces through the commands' ThrownExceptions.
	/// </summary>
	private readonly CombinedReactiveCommand<Unit, MoneyModel> _statisticsCmd;
	private readonly ReactiveCommand<Unit, int?> _queueBankTransferCountCmd;

	public TransactionCardViewModel()
	{
		Title = Lang.Transaction;

		var finances = Get<FinanceClient>();
		// The loader fetches the accounts of the signed-in school. The second argument is true
		// only while both dates are set. The final callback runs after loading and picks the
		// selected account.
		Command = Of(
			() => Get<BankAccountClient>()
				.All(((CreateAccountForm)App.Settings.Account).SchoolId),
			this.WhenAnyValue(e => e.StartOn, e => e.EndsOn)
				.Select(e => e.Item1 != DateTime.MinValue && e.Item2 != DateTime.MinValue)
				.Do(e =>
				{
					// Valid dates pass through unchanged; a MinValue date switches the card to its
					// message state.
					if (e) return;
					UxState = UxState.Message;
				})
			, null, () =>
			{
				// If account 3 was selected and is still listed, it stays selected; otherwise the
				// first account is chosen, or null when the list is empty.
				BankAccount = Items.Any(e => e.Id == _bankAccount?.Id) ? _bankAccount : Items.FirstOrDefault();
			});
		_queueBankTransferCountCmd = ReactiveCommand.CreateFromTask(async () =>
		{
			var queued =  await App.Get<BankTransferClient>().Count(((CreateAccountForm)App.Settings.Account).SchoolId);
			// A count of 0 becomes null, and a count of 4 stays 4.
			QueueBankTransferCount = queued <= 0 ? null : queued;
			return QueueBankTransferCount;
		});
		_statisticsCmd = ReactiveCommand.CreateCombined(new[]
		{
			ReactiveCommand.CreateFromTask(async () =>
			{
				var version = Volatile.Read(ref _refreshVersion);
				var stats = await finances.Income(e =>
				{
					// The fields are read when the command runs, not when it is built, so each
					// refresh uses the current account and dates.
					e.BankAccountId = _bankAccount!.Id;
					// The end sent is the last tick of EndsOn's day: the default end is sent as it
					// is, and a picked date (at 00:00) still includes that whole day.
					e.StartOn = _startOn; e.EndsOn = _endsOn.Date.AddDays(1).AddTicks(-1);
				});
				return IsLatest(version) ? (PeriodIncome = stats) : stats;
			}),
			ReactiveCommand.CreateFromTask(async () =>
			{
				var version = Volatile.Read(ref _refreshVersion);
				var stats = await finances.Expense(e =>
				{
					e.BankAccountId = _bankAccount!.Id;	
					e.StartOn = _startOn; e.EndsOn = _endsOn.Date.AddDays(1).AddTicks(-1);
				});
				return IsLatest(version) ? (PeriodExpenses = stats) : stats;
			}),
			
			ReactiveCommand.CreateFromTask(async () =>
			{
				var version = Volatile.Read(ref _refreshVersion);
				var stats = await finances.PaidSchoolFee(e =>
				{
					e.BankAccountId = _bankAccount!.Id;	
					e.StartOn = _startOn; e.EndsOn = _endsOn.Date.AddDays(1).AddTicks(-1);
				});
				return IsLatest(version) ? (PeriodSchoolFee = stats) : stats;
			}),
			
			ReactiveCommand.CreateFromTask(async () =>
			{
				var version = Volatile.Read(ref _refreshVersion);
				var stats = await finances.PaidSalaries(e =>
				{
					e.BankAccountId = _bankAccount!.Id;	
					e.StartOn = _startOn; e.EndsOn = _endsOn.Date.AddDays(1).AddTicks(-1);
				});
				return IsLatest(version) ? (PeriodSalaries = stats) : stats;
			}),
			
			ReactiveCommand.CreateFromTask(async () =>
			{
				var version = Volatile.Read(ref _refreshVersion);
				var stats = await finances.Balance(e =>
				{
					e.BankAccountId = _bankAccount!.Id;
					e.StartOn = _startOn; e.EndsOn = _endsOn.Date.AddDays(1).AddTicks(-1);
				});
				return IsLatest(version) ? (PeriodBalance = stats) : stats;
			}),
			
			ReactiveCommand.CreateFromTask(async () =>
			{
				// No dates are set here, unlike the period balance above.
				var version = Volatile.Read(ref _refreshVersion);
				var stats = await finances.Balance(e =>
				{
					e.BankAccountId = _bankAccount!.Id;	
				});
				return IsLatest(version) ? (TotalBalance = stats) : stats;
			}),
		});

		// A failed request, or a refresh with no account selected, shows the error on the card.
		_statisticsCmd.ThrownExceptions.Merge(_queueBankTransferCountCmd.ThrownExceptions).Subscribe(e => (UxState, ErrorText) = (UxState.Error, e.Message));

		// DistinctUntilChanged compares the whole tuple, so reassigning identical values does not
		// refetch. A null account is skipped.
		this.WhenAnyValue(e => e.BankAccount, e => e.StartOn, e => e.EndsOn)
			.ObserveOn(RxApp.TaskpoolScheduler)
			.DistinctUntilChanged()
			.Where(e => e.Item1 != null)
			.Subscribe(_ => Refresh());

		// Calls the base refresh, which loads the account list; the statistics follow once the
		// selection callback sets BankAccount.
		base.Refresh();
	}

	public override void Refresh()
	{
		// Execute returns a cold observable, so Subscribe is what actually starts each command.
		Interlocked.Increment(ref _refreshVersion);
		_statisticsCmd.Execute().Subscribe();
		_queueBankTransferCountCmd.Execute().Subscribe();
	}

	private bool IsLatest(int version) => version == Volatile.Read(ref _refreshVersion);
		
	public int? QueueBankTransferCount
	{
		get => _queueBankTransferCount;
		set => this.RaiseAndSetIfChanged(ref _queueBankTransferCount, value);
	}
	public BankAccountModel? BankAccount
	{
		get => _bankAccount; 
		set => this.RaiseAndSetIfChanged(ref _bankAccount, value);
	}
	public MoneyModel PeriodIncome
	{
		get => _periodIncome; 
		set => this.RaiseAndSetIfChanged(ref _periodIncome, value);
	}
	public MoneyModel PeriodExpenses
	{
		get => _periodExpenses; 
		set => this.RaiseAndSetIfChanged(ref _periodExpenses, value);
	}
	public MoneyModel PeriodSchoolFee
	{
		get => _periodSchoolFee; 
		set => this.RaiseAndSetIfChanged(ref _periodSchoolFee, value);
	}
	public MoneyModel PeriodSalaries
	{
		get => _periodSalaries; 
		set => this.RaiseAndSetIfChanged(ref _periodSalaries, value);
	}
	public MoneyModel PeriodBalance
	{
		get => _periodBalance; 
		set => this.RaiseAndSetIfChanged(ref _periodBalance, value);
	}
	public MoneyModel TotalBalance
	{
		get => _totalBalance; 
		set => this.RaiseAndSetIfChanged(ref _totalBalance, value);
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
}
