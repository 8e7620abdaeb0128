/*
 * Builds display strings summarising one staff member over a date range from three service
 * clients, and reloads them when the inputs settle. One async command fetches the pay frequency
 * once, then the students taught, the last and next paycheck, and four totals. A throttled
 * observable over StaffId, StartOn, EndsOn and PaycheckTimeInterval invokes that command. The
 * command's can-execute check, IsExecuting and ThrownExceptions move UxState through Empty,
 * Loading, Loaded and Error.
 */
#region

using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;
using static galneTra.Platform.Geo.Standard.Lang;

#endregion

namespace galneTra.UI.Desktop.ViewModels;

public sealed class StaffSummaryViewModel : ReactiveModelView
{
    private DateTime _endsOn;
    private TimeInterval _timeInterval;
    private string _lastPaycheck;
    private string _nextPaycheck;
    private Id _staffId;
    private DateTime _startOn;
    private string _studentsTaught;
    private string _totalEventSupervised;
    private string _totalExamCorrected;
    private string _totalScored;
    private string _totalSupervised;

    public StaffSummaryViewModel(PaycheckClient paycheck, SalaryClient salary, AssiduityClient assiduity)
    {
        Title           =  Paychecks;
        // The command lambda captures this flag, so the frequency lookup runs only until one pass
        // through the block below has succeeded.
        var isLoaded = false;
        Command = ReactiveCommand.CreateFromTask(async ats =>
        {
            if (!isLoaded)
            {
                var timeInterval = await salary.Frequency(StaffId);
                PaycheckTimeInterval = timeInterval;
                isLoaded             = true;
            }

            // The range reaches each assiduity call through two setter lambdas. The awaits run in
            // order, so a failing call stops the run and leaves the later properties at their
            // previous values.
            StudentsTaught = string.Format(_0__students, (await assiduity.StudentsTaught(StaffId,
                e => e.StartOn = _startOn,
                e => e.EndsOn  = EndsOn)).ToString());
            var last = await paycheck.Last(StaffId);
            // When there is no paycheck date, the Never text is shown instead of a formatted local
            // date.
            LastPaycheck = last.HasValue ? last.LocalDateTime().ToString("ddd dd-MMM-yy") : Never;
            var next = await paycheck.Next(StaffId);
            NextPaycheck     = next.HasValue ? next.LocalDateTime().ToString("ddd dd-MMM-yy") : Never;
            TotalExamCorrected = string.Format(_0__exams, (await assiduity.TotalExamCorrected(StaffId, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());
            TotalScored = string.Format(_0__copies, (await assiduity.TotalScored(StaffId, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());
            TotalEventSupervised = string.Format(_0__seances, (await assiduity.TotalEventSupervised(StaffId, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());
            TotalSupervised = string.Format(_0__times, (await assiduity.SupervisedCount(StaffId, e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());
            // Loaded is set only after every call above has returned. IsExecuting switched the
            // state to Loading when the run began.
            UxState = UxState.Loaded;
        }, this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn, (a, b, c) =>
        {
            // A run is allowed only when the id is not empty and both dates are set; a default
            // DateTime counts as unset. When a run is blocked, this check also sets the state to
            // Empty.
            var b0 = a.IsEmpty || b == default || c == default;
            if (b0)
            {
                UxState = UxState.Empty;
            }
            return !b0;
        }));
        // Any failing call ends the run here. Its message is shown and the exception is logged.
        Command.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler).Subscribe(exception =>
        {
            UxState   = UxState.Error;
            ErrorText = exception.Message;
            Loggy.Log(exception);
        });
        Command.IsExecuting.Subscribe(b =>
        {
            if (b)
            {
                UxState = UxState.Loading;
            }
        });
        // The first run writes PaycheckTimeInterval, which changes this tuple, so one more run
        // follows after the throttle. The throttle waits for 500 ms without changes, so setting
        // StartOn and then EndsOn within that window gives a single load.
        this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn, a => a.PaycheckTimeInterval)
           .DistinctUntilChanged() //in case of similar values for invoke
           .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
           .Select(_ => Unit.Default)
           .InvokeCommand(Command);
    }

    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }

    public TimeInterval PaycheckTimeInterval
    {
        get => _timeInterval;
        set => this.RaiseAndSetIfChanged(ref _timeInterval, value);
    }
    public string StudentsTaught
    {
        get => _studentsTaught;
        set => this.RaiseAndSetIfChanged(ref _studentsTaught, value);
    }

    public string LastPaycheck
    {
        get => _lastPaycheck;
        set => this.RaiseAndSetIfChanged(ref _lastPaycheck, value);
    }

    public string NextPaycheck
    {
        get => _nextPaycheck;
        set => this.RaiseAndSetIfChanged(ref _nextPaycheck, value);
    }

    public string TotalExamCorrected
    {
        get => _totalExamCorrected;
        set => this.RaiseAndSetIfChanged(ref _totalExamCorrected, value);
    }

    public string TotalScored
    {
        get => _totalScored;
        set => this.RaiseAndSetIfChanged(ref _totalScored, value);
    }

    public string TotalEventSupervised
    {
        get => _totalEventSupervised;
        set => this.RaiseAndSetIfChanged(ref _totalEventSupervised, value);
    }

    public string TotalSupervised
    {
        get => _totalSupervised;
        set => this.RaiseAndSetIfChanged(ref _totalSupervised, value);
    }

    /// <summary>
    /// StartOn and EndsOn feed both the can-execute check and the throttled reload, and each change
    /// restarts the 500 ms wait.
    /// </summary>
    public DateTime StartOn
    {
        get => _startOn;
        set =>  this.RaiseAndSetIfChanged(ref _startOn, value);
    }

    public DateTime EndsOn
    {
        get => _endsOn;
        set => this.RaiseAndSetIfChanged(ref _endsOn, value);
    }
}
