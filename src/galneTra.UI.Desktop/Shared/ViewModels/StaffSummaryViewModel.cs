/*
 * Loads a staff member's summary figures for a date range and exposes them as display strings for
 * a desktop view. Whenever StaffId, StartOn, EndsOn or PaycheckTimeInterval changes, Command runs
 * after a 500 ms quiet period. Command queries the salary, paycheck and assiduity clients one
 * after another and writes each result into a bound property. It runs only when the staff id is
 * non-empty and both dates are set; otherwise UxState goes back to Initialized. UxState is Busy
 * while the command runs, Loaded when it finishes, and Failed, with ErrorText set, when it throws.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class StaffSummaryViewModel : ReactiveModelView
{
    #region Constructors

    public StaffSummaryViewModel(
        galneTra.App.Sdk.Hr.PaycheckClient paycheck,
        galneTra.App.Sdk.Hr.SalaryClient salary,
        galneTra.App.Sdk.Evaluations.AssiduityClient assiduity)
    {
        Title = R.Paychecks;

        // Captured by the command body so the pay frequency is fetched once per instance, not on
        // every run. It is set only after the await succeeds, so a failed fetch is tried again on
        // the next run.
        var isLoaded = false;

        Command = ReactiveCommand.CreateFromTask(async _ =>
        {
            if (!isLoaded)
            {
                // Setting this property feeds the watch at the end of the constructor, so a newly
                // loaded interval schedules one more run after the throttle.
                PaycheckTimeInterval = await salary.Frequency(_staffId);
                isLoaded = true;
            }

            StudentsTaught = string.Format(R._0__students,
                (await assiduity.StudentsTaught(
                    e => e.StaffId = _staffId,
                    e => e.StartOn = _startOn,
                    e => e.EndsOn = EndsOn)).ToString());

            var lastOn = await paycheck.Last(_staffId);
            // A missing last paycheck shows the localized Never text instead of a formatted local
            // date.
            LastPaycheck = lastOn.HasValue ? lastOn.Value.LocalDateTime().ToString("ddd dd-MMM-yy") : R.Never;
            var nextOn = await paycheck.Next(_staffId);
            NextPaycheck = nextOn.HasValue ? nextOn.Value.LocalDateTime().ToString("ddd dd-MMM-yy") : R.Never;

            TotalExamCorrected = string.Format(R._0__exams, (await assiduity.TotalExamCorrected(
                e => e.StaffId = _staffId,
                e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());

            TotalScored = string.Format(R._0__copies, (await assiduity.TotalScored(
                e => e.StaffId = _staffId,
                e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());

            TotalEventSupervised = string.Format(R._0__sessions, (await assiduity.TotalEventSupervised(
                e => e.StaffId = _staffId,
                e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());

            TotalSupervised = string.Format(R._0__times, (await assiduity.SupervisedCount(
                e => e.StaffId = _staffId,
                e => e.StartOn = _startOn,
                e => e.EndsOn = _endsOn)).ToString());

            // Loaded is set only here, after every query has returned. An exception skips this
            // line, and the failure handler sets Failed instead.
            UxState = UxState.Loaded;
        }, this.WhenAnyValue(e => e.StaffId, e => e.StartOn, e => e.EndsOn,
            (a, b, c) =>
            {
                // This is the can-execute check. An empty Id or a default DateTime
                // (DateTime.MinValue) marks an unset input, and while the check is false
                // InvokeCommand does not run the command.
                if (!a.IsEmpty && b != default && c != default)
                {
                    return true;
                }

                UxState = UxState.Initialized;
                return false;
            }))
        ;

        // Exceptions from the command body arrive here instead of being rethrown; the message is
        // shown in the view and logged.
        Command.ThrownExceptions
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Failed;
                ErrorText = exception.Message;
                WpfLogger.Log(exception);
            });

        Command
            .IsExecuting
            .Subscribe(b =>
            {
                // Only the start of execution is handled here; the end state comes from the
                // command body or from the error handler.
                if (b)
                {
                    UxState = UxState.Busy;
                }
            });

        // Throttle emits only after 500 ms pass with no new value, so setting the id and both
        // dates in quick succession gives a single run. DistinctUntilChanged drops a tuple equal
        // to the previous one.
        this.WhenAnyValue(
                e => e.StaffId,
                e => e.StartOn,
                e => e.EndsOn,
                a => a.PaycheckTimeInterval)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Select(_ => new Unit())
            .InvokeCommand(Command);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Setting this raises a change notification, which feeds the reload pipeline and the
    /// can-execute check; StartOn and EndsOn work the same way.
    /// </summary>
    public Id StaffId
    {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(ref _staffId, value);
    }

    public TimeInterval PaycheckTimeInterval
    {
        get => _PaycheckTimeInterval;
        set => this.RaiseAndSetIfChanged(ref _PaycheckTimeInterval, value);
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
        get => _TotalEventSupervised;
        set => this.RaiseAndSetIfChanged(ref _TotalEventSupervised, value);
    }

    public string TotalSupervised
    {
        get => _totalSupervised;
        set => this.RaiseAndSetIfChanged(ref _totalSupervised, value);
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

    #endregion

    #region Fields

    /// <summary>
    /// The query lambdas read these fields when the command runs, not when the run was scheduled.
    /// </summary>
    private DateTime _endsOn;
    private Id _staffId;
    private DateTime _startOn;
    private TimeInterval _PaycheckTimeInterval;
    private string _studentsTaught;
    private string _lastPaycheck;
    private string _nextPaycheck;
    private string _totalExamCorrected;
    private string _totalScored;
    private string _TotalEventSupervised;
    private string _totalSupervised;

    #endregion
}
