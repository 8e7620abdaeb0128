/*
 * Loads the marks for one evaluation event and autosaves edits to one student's mark. Setting
 * EventId starts a load after a 200 ms pause. The load fetches the schedule for the title and the
 * event's grading system, then runs Command to fetch the marks. Alphabetical scores are turned
 * into their letter keys. StudentId picks the item that Score and Description apply to; a 2 s
 * pause in their edits runs SaveCommand, which writes the saved Id back into that item.
 */
#region

using System.Reactive.Linq;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.Scheduling.Schedules;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;
using Observable = System.Reactive.Linq.Observable;
using TimeSpan = System.TimeSpan;
using Unit = System.Reactive.Unit;

#endregion

namespace galneTra.UI.Desktop.ViewModels;

public class MarkingViewModel : ReactiveListView<MarkModel>
{
    /// <summary>
    /// Held for the whole of each save so overlapping autosaves run one after another instead of
    /// interleaving on the same item.
    /// </summary>
    private AsyncLock _asyncLock = new();
    private GradingSystemModel? _gradingSystem;
    private string? _description;
    private Id _eventId;
    private double _score;
    private Id _studentId;

    public MarkingViewModel()
    {
        Title = Lang.Marking;

        Command = Of(() => App.Get<MarkClient>().ByEvaluation(_eventId),
            item =>
            {
                // Without a grading system, items keep their numeric score.
                if (_gradingSystem is null)
                    return item;

                item.GradingSystem = GradingSystem;
                // Alphabetical systems show the letter: the score becomes the Key of the first
                // value within Precision of it, e.g. with precision 0.5, a score of 3.2 matches a
                // value of 3 since |3 - 3.2| = 0.2.
                if (_gradingSystem.Representation == GradeRepresentation.Alphabetical)
                    item.Score = _gradingSystem.Values
                        .FirstOrDefault(e => Math.Abs(e.Value.Value - item.Score) < _gradingSystem.Precision)
                        .Key;

                return item;
            }, this.WhenAnyValue(e => e.EventId)
                .Select(e =>
                {
                    // A default EventId disables the command and, as a side effect, shows the
                    // no-data state.
                    if (e != default)
                        return true;

                    UxState = UxState.NoData;
                    return false;
                }));

        SaveCommand = ReactiveCommand.CreateFromTask<MarkModel>(async () =>
        {
            await using var _ = await _asyncLock.LockAsync();

            // First throws when no item has the current StudentId, which sends the failure to
            // ThrownExceptions.
            var model = Items.First(e => e.StudentId == StudentId);

            // The save sends a copy carrying the view model's current Score and Description; only
            // the returned Id is copied back onto the listed item.
            var mark = model with
            {
                Score = _score,
                Description = _description
            };
            var saved = await App.Get<MarkClient>().SaveAsync(mark);
            model.Id = saved.Id;

            return saved;
        }, this.WhenAnyValue(e => e.StudentId).Select(e => e != default));

        SaveCommand.Subscribe(e => { Items[Items.IndexOf(Items.First(f => f.StudentId == e.StudentId))].Id = e.Id; });
        // After a failed save, an item that already had an Id is looked up again on the server; if
        // it is not found, its Id is reset to default. Any error in this handler is swallowed.
        SaveCommand.ThrownExceptions.Subscribe(async _ =>
        {
            try
            {
                var mark = Items.First(v => v.StudentId == StudentId);
                if (!mark.Id.IsEmpty)
                {
                    var item = Items[Items.IndexOf(mark)];
                    item.Id = (await App.GetOrDefault<MarkClient>()
                        .ByIdAsync(mark.Id)
                        .NoThrow())?.Id ?? default;
                }
            }
            catch
            {
                // Ignore
            }
        });

        // The UI-scheduler throttle waits 200 ms after the last change, and DistinctUntilChanged
        // skips reloading an event that was just loaded.
        this.WhenAnyValue(e => e.EventId)
            .Throttle(TimeSpan.FromMilliseconds(200), RxApp.MainThreadScheduler)
            .Where(e => e != default)
            .DistinctUntilChanged()
            .SelectMany(async _ =>
            {
                var schedule = await App.Get<ScheduleClient>().ByIdAsync(_eventId).NoThrow();
                Title = schedule is null
                    ? Lang.MarksService_Evaluation
                    : string.Format(Lang.ViewModel__0__of__1__on__2_,
                        schedule.Activity.Name,
                        schedule.Discipline.Name, schedule.RRule.StartOn.ToShortDate());

                GradingSystem = await App.Get<GradingSystemClient>().ByEvent(_eventId).NoThrow();
                return Unit.Default;
            })
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);

        // Autosave fires once Score and Description have stayed unchanged for 2 seconds;
        // InvokeCommand skips it while StudentId is default.
        this.WhenAnyValue(e => e.Score, e => e.Description)
            .Throttle(TimeSpan.FromSeconds(2), RxApp.TaskpoolScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(SaveCommand);
    }

    private ReactiveCommand<Unit, MarkModel> SaveCommand { get; }

    public GradingSystemModel? GradingSystem
    {
        get => _gradingSystem;
        set => this.RaiseAndSetIfChanged(ref _gradingSystem, value);
    }

    public Id EventId
    {
        get => _eventId;
        set => this.RaiseAndSetIfChanged(ref _eventId, value);
    }

    public Id StudentId
    {
        get => _studentId;
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }

    public double Score
    {
        get => _score;
        set => this.RaiseAndSetIfChanged(ref _score, value);
    }

    public string? Description
    {
        get => _description;
        set => this.RaiseAndSetIfChanged(ref _description, value);
    }
}
