/*
 * Loads a tree of disciplines grouped by specialty for one staff member, driven entirely by
 * StaffId. The command can run only while StaffId is non-default. Each change to StaffId, after a
 * one-second quiet period, invokes the command, which fetches SpecialtyTree for that id and raises
 * OnLoaded on completion.
 */
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class SpecialtyTreeViewModel : ReactiveListView<HierarchicalModel, DisciplineModel, DisciplineClient>
{
    public EventHandler? OnLoaded { get; set; }

    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }

    private Id _staffId;

    public SpecialtyTreeViewModel()
    {
        Title = R.Specialties;
        ErrorText = R.ErrorSmile;

        Command = Of(() => this.Get<DisciplineClient>().SpecialtyTree(_staffId, false),
            this.WhenAnyValue(e => e.StaffId)
            .Select(e =>
            {
                // A default StaffId disables the command and also switches the view to its empty
                // state.
                if (e != default) return true;

                UxState = UxState.Empty;
                return false;
            }),
            onCompleted: () => OnLoaded?.Invoke(this, EventArgs.Empty));

        // Throttle collapses rapid changes into a single load of the last value. For example,
        // three StaffId assignments within one second fire one request, for the third id.
        this.WhenAnyValue(a => a.StaffId)
            .Throttle(TimeSpan.FromMilliseconds(1000), RxSchedulers.MainThreadScheduler)
            .Where(e => !e.IsEmpty)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }
}
