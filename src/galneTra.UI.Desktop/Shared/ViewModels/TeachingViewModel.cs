/*
 * Lists what a staff member teaches between two dates, either disciplines or groups, through
 * ScheduleClient. Setting ForDisciplines picks the title and builds the command, so it has to be
 * set before the command exists. The command reruns when the staff id or either date settles for
 * 500 ms, and is allowed only when all three are set.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class TeachingViewModel : ReactiveListView<TeachingModel, DisciplineModel, DisciplineClient>
{
    private readonly IObservable<bool> _canSearch;
    private readonly ScheduleClient _scheduleClient;
    private DateTime _endsOn;
    private Id _staffId;
    private DateTime _startOn;
    private string? _searchText;
    public TeachingViewModel(ScheduleClient scheduleClient)
    {
        _scheduleClient = scheduleClient;
        // Any missing value yields false and sets UxState to NoneMatched; for example, a StaffId
        // with EndsOn still default gives false.
        _canSearch = this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn).Select(e => { if (!e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default) return true; UxState = UxState.NoneMatched; return false; });
    }
    public string? SearchText { get => _searchText; set => this.RaiseAndSetIfChanged(ref _searchText, value); }
    public Id StaffId { get => _staffId; set => this.RaiseAndSetIfChanged(ref _staffId, value); }
    public DateTime StartOn { get => _startOn; set => this.RaiseAndSetIfChanged(ref _startOn, value); }
    public DateTime EndsOn { get => _endsOn; set => this.RaiseAndSetIfChanged(ref _endsOn, value); }
    /// <summary>
    /// Each set builds a new command and a new InvokeCommand subscription; the queries read the
    /// backing fields when executed, so they use the values current at that moment.
    /// </summary>
    public bool ForDisciplines { set { Title = value ? R.Disciplines_taught : R.Groups_taught; Command = value ? Of(() => _scheduleClient.DisciplinesTeaching(e => e.StaffId = _staffId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn), _canSearch) : Of(() => _scheduleClient.GroupsTeaching(e => e.StaffId = _staffId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn), _canSearch); Command.InvokeCommand(this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn).Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler).DistinctUntilChanged().Select(_ => Unit.Default)); } }
}
