/*
 * Lists a school's payment transactions for a date range through the base Of helper. Its gate
 * requires SchoolId, StartOn and EndsOn to be set and sets the Empty state otherwise. Changes to
 * those inputs are throttled, de-duplicated and then invoke Command.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finances.Payments;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public class TransactionsViewModel : ReactiveListView<PaymentModel>
{
    DateTime _endsOn;
    Id _schoolId;
    DateTime _startOn;
    public TransactionsViewModel()
    {
        Title = Lang.Transactions;
        TitleText = Lang.No_Transaction_Found_;
        // EndsOn is passed as given, without the extra day that TransactionCardViewModel adds.
        Command = Of(() => this.Get<PaymentClient>().All(_schoolId,_startOn,_endsOn),
            this.WhenAnyValue(e => e.SchoolId, 
                e => e.StartOn, 
                e =>  e.EndsOn)
                .Select(e =>
                {

                    var isBound = !e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default;
                    if (isBound) return isBound;
                    UxState = UxState.Empty;
                    return isBound;
                }));
        this.WhenAnyValue(e => e.SchoolId,
                e => e.StartOn,
                e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public Id SchoolId
    {
        get => _schoolId;
        set => this.RaiseAndSetIfChanged(ref _schoolId, value);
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
