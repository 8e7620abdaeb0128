/*
 * Shows a student's average mark for a date range and refreshes it on its own as the inputs
 * change. Changes to StudentId, StartOn and EndsOn are de-duplicated, throttled and fed into
 * Command, whose can-execute gate requires all three to be set. Command asks MarkClient.Average
 * for a pair whose Key is the average and whose Value is the scale, then formats the pair and
 * picks a text color. UxState moves to Loading while the command runs, then to Success, to Failed
 * with the exception message, or to Empty whenever an input is missing.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class MarksModelViewModel : ReactiveModelView
{
    string _averageTitle;
    string _color;
    DateTime _endsOn;
    string _gpaTitle;
    string _marksAverage;
    string _marksGpa;
    DateTime _startOn;
    Platform.Standard.Models.Indentifier.Id _studentId;
    
    public MarksModelViewModel(MarkClient service)
    {
        Title = Lang.Report_Card;
        AverageTitle = Lang.General_Average;
        Command = ReactiveCommand.CreateFromTask(
            async _ =>
        {
           var avg = await service.Average(_studentId, _startOn, _endsOn);
            // Key is shown with at most two decimals, so Key 12.5 with Value 20 reads "12.5 /20"
            // and Key 14 reads "14 /20".
            MarksAverage = $"{avg.Key:0.##} /{avg.Value}";
            // Anything below half of the scale turns red: with Value 20, Key 9 is under 10 and
            // gives Red, while Key 10 gives black.
            Color = avg.Key  >= avg.Value / 2 ? "black" : "Red";
            UxState = UxState.Success;
        }, this.WhenAnyValue(e => e.StudentId, e => e.StartOn, e => e.EndsOn)
            .Select(e =>
        {

            // A default DateTime marks a date that was never set, so an empty id or an unset date
            // keeps the command disabled.
            var isBound = !e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default;
            if (isBound) return isBound;
            // Each time the inputs are incomplete, the gate also sets the screen state to Empty as
            // a side effect.
            UxState = UxState.Empty;
            return isBound;
        }));
        // The command body catches nothing, so service errors arrive here, where they are shown
        // and logged.
        Command.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler).Subscribe(exception =>
        {
            UxState = UxState.Failed;
            ErrorText = exception.Message;
            
            exception.Log();
        });
        Command.IsExecuting.Subscribe( e =>
        {
            if (e)
            {
                UxState = UxState.Loading;
            }
        });
        
        // A load starts only after the inputs stay unchanged for 500 ms on the UI thread, so quick
        // edits cost one service call. InvokeCommand skips the call while the gate is false.
        this.WhenAnyValue(e => e.StudentId, e => e.StartOn, e => e.EndsOn)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500),RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }
    
    public Platform.Standard.Models.Indentifier.Id StudentId
    {
        get => _studentId;
        set => this.RaiseAndSetIfChanged(ref _studentId, value);
    }
    
    public string MarksAverage
    {
        get => _marksAverage;
        set => this.RaiseAndSetIfChanged(ref _marksAverage, value);
    }

    public string MarksGpa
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

    public string Color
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
