/*
 * Loads a student's ranked mark averages over a date range for a report card. StudentId, StartOn
 * and EndsOn feed a debounced pipeline that fires the average command once all three are set. The
 * command reads the backing fields when it executes, so the request uses current values. Separate
 * subscriptions on the same command turn its running and failure states into UxState, ErrorText
 * and a log entry.
 */
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Evaluations;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class MarksCardViewModel : ReactiveListView<StudentRank,
    MarkModel, MarkClient>
{
    private DateTime _endsOn;
    private DateTime _startOn;
    private Id _studentId;

    public MarksCardViewModel()
    {
        Title = R.Report_Card;
        AverageTitle = R.General_Average;
        // Each lambda fills one criterion of the request, reading the fields when the delegate
        // runs rather than when the command is built.
        Command = Of(() => App.Get<MarkClient>().Avg(e =>
        {
            e.StudentId = _studentId;
        }, e =>
        {
            e.StartOn = _startOn;
        }, e =>
        {
            e.EndsOn = _endsOn;
        }), this
            .WhenAnyValue(e => e.StudentId)
            .Select(e =>
            {
                // Only the student id is checked here and an empty one resets the view to Waiting,
                // while the trigger pipeline below also requires both dates.
                if (!e.IsEmpty)
                {
                    return true;
                }

                UxState = UxState.Waiting;
                return false;
            }));

        ((ReactiveCommandBase<Unit, StudentRank>)Command)
            .ThrownExceptions
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                // A failed run switches the view to Error, shows the exception message and logs
                // the exception.
                UxState = UxState.Error;
                ErrorText = exception.Message;
                WpfLogger.Log(exception);
            });

        ((ReactiveCommandBase<Unit, StudentRank>)Command)
            .IsExecuting
            .Subscribe(e =>
            {
                // Only the start of a run is reflected here, and false leaves UxState as it is.
                if (e)
                {
                    UxState = UxState.Working;
                }
            });

        // DistinctUntilChanged runs before Throttle here, so it compares each complete (student,
        // start, end) tuple, and the throttle then forwards only the last tuple after a 500 ms
        // pause.
        this
            .WhenAnyValue(e => e.StudentId, e => e.StartOn, e => e.EndsOn)
            .Where(e => !e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand((ReactiveCommandBase<Unit, StudentRank>)Command);
    }

    public Id StudentId
    {
        get => _studentId;
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }

    public string MarksAverage
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string MarksGpa
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string AverageTitle
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string GpaTitle
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string Color
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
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
