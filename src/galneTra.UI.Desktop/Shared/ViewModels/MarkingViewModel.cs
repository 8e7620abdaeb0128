/*
 * Loads the marks of one evaluation event and describes that event for display. Setting EventId
 * drives the flow: a throttled pipeline fetches the event's schedule to build Title, then its
 * grading system, and only then fires the load command, so GradingSystem is set before the marks
 * load. The command reads _eventId when it runs, and a separate stream on the same property gates
 * it.
 */
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Academics.Reporting;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class MarkingViewModel : ReactiveListView<MarkModel, MarkClient>
{
    /// <summary>
    /// Backing field that the load delegate and both lookups read directly, so they see the id
    /// current at run time rather than a captured copy.
    /// </summary>
    private Id _eventId;

    public MarkingViewModel()
    {
        Title = R.Marking;
        Command = Of(() => App
            .Get<MarkClient>()
            .ByEvaluation(_eventId), e => e, this
            .WhenAnyValue(e => e.EventId)
            .Select(e =>
            {
                // A default id yields false for the gate passed to Of and, as a side effect, puts
                // the view back into Waiting.
                if (e != default)
                {
                    return true;
                }

                UxState = UxState.Waiting;
                return false;
            }));

        // Throttle comes before DistinctUntilChanged, so setting A, then B, then A again within
        // 200 ms emits only A, and that A is dropped if A was the last id that got through.
        this
            .WhenAnyValue(e => e.EventId)
            .Throttle(TimeSpan.FromMilliseconds(200), RxSchedulers.MainThreadScheduler)
            .Where(e => !e.IsEmpty)
            .DistinctUntilChanged()
            .SelectMany(async _ =>
            {
                var schedule = await App
                        .Get<ScheduleClient>()
                        .ByIdAsync(_eventId)
                        .NoThrow();

                // When the schedule lookup yields null, the title falls back to a generic
                // evaluation label instead of activity, discipline and start date.
                if (schedule == null)
                {
                    Title = R.MarksService_Evaluation;
                }
                else
                {
                    Title = string.Format(R.ViewModel__0__of__1__on__2_, schedule.Activity.Name,
                        schedule.Discipline.Name, schedule.RRule.StartOn.ToShortDate());
                }

                GradingSystem = await App.Get<GradingSystemClient>().ByEvent(_eventId).NoThrow();
                return Unit.Default;
            })
            .Select(_ => Unit.Default)
            .InvokeCommand((ReactiveCommandBase<Unit, MarkModel>)Command);
    }

    public GradingSystemModel GradingSystem
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public Id EventId
    {
        get => _eventId;
        set => this.RaiseAndSetIfChanged(ref _eventId, value);
    }
}
