/*
 * Loads a student's mark averages over the StartOn to EndsOn range. Any change to StudentId,
 * StartOn or EndsOn runs Command after a 500 ms pause, and Command calls the averages client with
 * those three values. An empty StudentId instead disables Command and shows the no-data state.
 * While Command runs, the view shows the idle state; failures switch it to the error state with
 * the exception message.
 */
#region

using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;
using Observable = System.Reactive.Linq.Observable;
using TimeSpan = System.TimeSpan;

#endregion

namespace galneTra.UI.Desktop.ViewModels;

public sealed class MarksCardViewModel : ReactiveListView<StudentRank>
{
    private string _averageTitle;
    private string? _color;
    private DateTime _endsOn;
    private string _gpaTitle;
    private string? _marksAverage;
    private string? _marksGpa;
    private DateTime _startOn;
    private Id _studentId;

    public MarksCardViewModel()
    {
        Title = Lang.Report_Card;
        AverageTitle = Lang.General_Average;

        // The lambdas read the fields whenever they run, not the values present at construction.
        Command = Of(() =>
            App.Get<MarkClient>().Avg(e => e.StudentId = _studentId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn),
            this.WhenAnyValue(e => e.StudentId).Select(e =>
            {
                if (!e.IsEmpty)
                    return true;

                UxState = UxState.NoData;
                return false;
            }));

        // Failures are shown and logged rather than rethrown; SubscribeOn moves only the act of
        // subscribing to the task pool, not the handling of each exception.
        Command.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler).Subscribe(exception =>
        {
            UxState = UxState.Error;
            ErrorText = exception.Message;
            Loggy.Log(exception);
        });

        // Each run start clears an earlier error or no-data state.
        Command.IsExecuting.Subscribe(e =>
        {
            if (e)
                UxState = UxState.Idle;
        });

        // Identical consecutive triples are dropped before the 500 ms throttle, so setting a range
        // in several quick steps triggers a single load.
        this.WhenAnyValue(e => e.StudentId, e => e.StartOn, e => e.EndsOn)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public Id StudentId
    {
        get => _studentId;
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }

    public string? MarksAverage
    {
        get => _marksAverage;
        set => this.RaiseAndSetIfChanged(ref _marksAverage, value);
    }

    public string? MarksGpa
    {
        get => _marksGpa;
        set => this.RaiseAndSetIfChanged(ref _marksGpa, value);
    }

    public string AverageTitle
    {
        get => _averageTitle;
        set => this.RaiseAndSetIfChanged(ref _averageTitle, value);
    }

    public string GpaTitle
    {
        get => _gpaTitle;
        set => this.RaiseAndSetIfChanged(ref _gpaTitle, value);
    }

    public string? Color
    {
        get => _color;
        set => this.RaiseAndSetIfChanged(ref _color, value);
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
