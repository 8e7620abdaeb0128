/*
 * Lists the salaries of the staff member in StaffId and reloads them through SalaryClient once
 * StaffId stops changing.
 */
using galneTra.Academics.ViewModels;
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

public class SalariesViewModel : ReactiveListView<SalaryModel, SalaryClient>
{
    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }
    private Id _staffId;

    public SalariesViewModel(SalaryClient salary)
    {
        Title = R.Salaries;

        // Command can run only for a non-default StaffId; a default one puts the view in the empty
        // state instead.
        Command = Of(ReadFunc, this.WhenAnyValue(e => e.StaffId)
                .Select(e =>
                {
                    if (e != default) { return true; }

                    UxState = UxState.Empty;
                    return false;
                }));

        // StaffId is read at call time, so the filter uses the current staff member.
        IAsyncEnumerable<SalaryModel> ReadFunc() => salary.All(a => a.StaffId = StaffId);

        // Waits for 500 ms without changes and then drops repeats: if StaffId goes from A to B and
        // back to A within that window while A was the last one loaded, no reload happens.
        this.WhenAnyValue(e => e.StaffId).Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }
}
