/*
 * Loads all paychecks of one staff member whenever StaffId settles on a new value, with the load
 * gated off while the id is default.
 */
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class PaychecksViewModel : ReactiveListView<PaycheckModel, PaycheckClient>
{
    private Id _staffId;

    public PaychecksViewModel()
    {
        Title = R.Paychecks;
        Command = Of(() => App
            .Get<PaycheckClient>()
            .All(e => e.StaffId = _staffId), this
            .WhenAnyValue(e => e.StaffId)
            .Select(e =>
            {
                // A default id yields false for the gate passed to Of and resets the view to
                // Waiting.
                if (e != default)
                {
                    return true;
                }

                UxState = UxState.Waiting;
                return false;
            }));

        // There is no empty-id filter here. Each value that settles 500 ms after the last change
        // reaches the command, unless it repeats the previous settled id.
        this
            .WhenAnyValue(e => e.StaffId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand((ReactiveCommandBase<Unit, PaycheckModel>)Command);
    }

    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }
}
