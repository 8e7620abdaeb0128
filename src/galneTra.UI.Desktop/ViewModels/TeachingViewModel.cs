/*
 * Lists what a staff member teaches between two dates, either disciplines or groups. Assigning
 * ForDisciplines picks the title and the schedule call, builds the command and wires it to a
 * half-second throttle on staff id and both dates. It must therefore be set before anything can
 * load. Both variants are gated by the shared _canSearch stream.
 */
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr;
using ReactiveUI;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels;

public class TeachingViewModel : ReactiveListView<TeachingModel>
{
    private readonly IObservable<bool> _canSearch;
    private readonly ScheduleClient _scheduleClient;
    private DateTime _endsOn;
    private string? _searchText;
    private Id _staffId;
    private DateTime _startOn;

    public TeachingViewModel(ScheduleClient scheduleClient)
    {
        _scheduleClient = scheduleClient;
        _canSearch = this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn)
            .Select(e =>
            {
                // This is true only when a staff id is set and both dates differ from
                // default(DateTime); otherwise the view is put in the Check state.
                if (!e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default) return true;
                UxState = UxState.Check;
                return false;
            });
    }

    public string? SearchText
    {
        get => _searchText;
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }

    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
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

    public bool ForDisciplines
    {
        set
        {
            Title = value ? Lang.Disciplines_taught : Lang.Groups_taught;
            // The lambdas read _staffId, _startOn and _endsOn when the request is made, so the
            // latest values are sent.
            Command = value
                ? Of(() => _scheduleClient.DisciplinesTeaching(_staffId,
                    e => e.StartOn = _startOn,
                    e => e.EndsOn = _endsOn), _canSearch)
                : Of(() => _scheduleClient.GroupsTeaching(_staffId,
                    e => e.StartOn = _startOn,
                    e => e.EndsOn = _endsOn), _canSearch);

            this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn)
                .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
                .DistinctUntilChanged()
                .Select(_ => Unit.Default)
                .InvokeCommand(Command);
        }
    }
}
