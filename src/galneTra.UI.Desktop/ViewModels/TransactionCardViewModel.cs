/*
 * Loads a school's financial totals for a date range, plus its overall balance, and refreshes once
 * SchoolId, StartOn and EndsOn settle. The three inputs feed a can-execute gate, which needs all
 * of them set and marks the state Empty otherwise. They also feed a de-duplicated stream,
 * throttled by 500 ms, that invokes Command. Command awaits six FinanceClient calls in turn and
 * stores each result in its own bindable MoneyModel property. IsExecuting switches the state to
 * Loading, and any exception sets Failed with its message and is logged.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class TransactionCardViewModel : ReactiveModelView
{
    Id _schoolId;
    MoneyModel? _periodIncome;
    MoneyModel? _periodExpenses;
    MoneyModel? _periodSchoolFee;
    MoneyModel? _periodSalaries;
    MoneyModel? _periodBalance;
    MoneyModel? _totalBalance;
    DateTime _startOn;
    DateTime _endsOn;

    public TransactionCardViewModel()
    {
        Title = Lang.Transaction;
        // The client is resolved once, at construction, and every run reuses it.
        var finances = this.Get<FinanceClient>();
        var canExecute = this.WhenAnyValue(e => e.SchoolId, 
            e => e.StartOn, 
            e =>  e.EndsOn)
            .Select(e =>
            {

                // A default DateTime marks a date that was never picked.
                var isBound = !e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default;
                if (isBound) return isBound;
                UxState = UxState.Empty;
                return isBound;
            });
        // The awaits run one after another. If a later call throws, the earlier properties already
        // hold the new period's values and the rest keep their old ones.
        Command = ReactiveCommand.CreateFromTask(async _ =>
        {
            // Each ranged call gets the day after EndsOn as its upper bound: with StartOn on day 1
            // and EndsOn on day 31 of a month, the range sent runs from the first of that month to
            // the first of the next.
            PeriodIncome = await finances.Income(_schoolId, _startOn, _endsOn.AddDays(1));
            PeriodExpenses = await finances.Expense(_schoolId, _startOn, _endsOn.AddDays(1));
            PeriodSchoolFee = await finances.PaidSchoolFee(_schoolId, _startOn, _endsOn.AddDays(1));
            PeriodSalaries = await finances.PaidSalaries(_schoolId, _startOn, _endsOn.AddDays(1));
            PeriodBalance = await finances.Balance(_schoolId, _startOn, _endsOn.AddDays(1));
            // This call gets no date range, so TotalBalance does not change with StartOn or
            // EndsOn.
            TotalBalance = await finances.Balance(_schoolId);
        }, canExecute);
        Command.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler).Subscribe(exception =>
        {
            UxState = UxState.Failed;
            ErrorText = exception.Message;
            exception.Log();
        });
        Command.IsExecuting.Subscribe(b =>
        {
            if (!b) return;
            UxState = UxState.Loading;
        });

        this.WhenAnyValue(e => e.SchoolId,
                e => e.StartOn,
                e =>  e.EndsOn)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500),RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
     
    }
    public Id SchoolId
    {
        get => _schoolId;
        set => this.RaiseAndSetIfChanged(ref _schoolId, value);
    }

    public MoneyModel? PeriodIncome
    {
        get => _periodIncome;
        set => this.RaiseAndSetIfChanged(ref _periodIncome, value);
    }

    public MoneyModel? PeriodExpenses
    {
        get => _periodExpenses;
        set => this.RaiseAndSetIfChanged(ref _periodExpenses, value);
    }

    public MoneyModel? PeriodSchoolFee
    {
        get => _periodSchoolFee;
        set => this.RaiseAndSetIfChanged(ref _periodSchoolFee, value);
    }

    public MoneyModel? PeriodSalaries
    {
        get => _periodSalaries;
        set => this.RaiseAndSetIfChanged(ref _periodSalaries, value);
    }

    public MoneyModel? PeriodBalance
    {
        get => _periodBalance;
        set => this.RaiseAndSetIfChanged(ref _periodBalance, value);
    }

    public MoneyModel? TotalBalance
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
