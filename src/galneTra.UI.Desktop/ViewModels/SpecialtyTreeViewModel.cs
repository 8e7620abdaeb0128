/*
 * Shows the specialty tree for one staff member: changing StaffId runs the load command after a
 * one-second pause, and a default id resets the screen state instead of loading.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.ViewModels.Studies.Disciplines;
using Humanizer;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public class SpecialtyTreeViewModel : ReactiveListView<HierarchicalModel, DisciplineModel>
{
    public SpecialtyTreeViewModel()
    {
        Title     = Lang.Specialties;
        ErrorText = Lang.ErrorSmile;

        Command = Of(() => Get<DisciplineClient>().SpecialtyTree(_staffId, false),
                     this.WhenAnyValue(m => m.StaffId).Select(e =>
                     {
                         // While StaffId equals default, this stream yields false and sets UxState
                         // to Undefined.
                         if (e != default) return true;

                         UxState = UxState.Undefined;

                         return false;
                     }));

        // Throttle fires only once StaffId has held still for one second, so quick successive
        // selections start a single load; empty ids are dropped.
        this.WhenAnyValue(a => a.StaffId)
            .Throttle(1000.Milliseconds(), RxApp.MainThreadScheduler)
            .Where(e => !e.IsEmpty)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    private Id _staffId;

    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }
}
