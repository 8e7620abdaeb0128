/*
 * Loads a staff member's paychecks once a staff id is chosen. The command's can-execute check also
 * sets the empty state whenever the id is default. A throttled, de-duplicated watch on StaffId
 * invokes the command, and InvokeCommand skips it while that check is false.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Paychecks;
using ReactiveUI;
using static galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.UI.Desktop.ViewModels;

public class PaychecksViewModel : ReactiveListView<PaycheckModel>
{
    private Id _staffId;

    public PaychecksViewModel()
    {
        Title = Paychecks;
        Command = Of(
            () => App.Get<PaycheckClient>()
                        .All(_staffId),
            this.WhenAnyValue(e => e.StaffId)
                .Select(e =>
                {
                    if (e != default)
                        return true;
                    UxState = UxState.Empty;
                    return false;
                })
        );

        // StaffId must stay unchanged for 500 ms before a fetch, and setting the same id again
        // does not refetch.
        this.WhenAnyValue(e => e.StaffId)
                .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
                .DistinctUntilChanged()
                .Select(_ => Unit.Default)
                .InvokeCommand(Command);
    }

    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }

}
