/*
 * Loads attendance and tardiness figures for one staff member, discipline and date range, and
 * exposes them as display strings for binding. The four input properties do two jobs: they feed
 * the command's can-execute check, and they feed a throttled trigger that runs the command once
 * the inputs settle. The command awaits a series of AssiduityClient queries one after another,
 * each with a filter built from the same four fields. It formats each result as it arrives and
 * ends by setting UxState to Loaded. Failures go to ThrownExceptions, which records the Exception
 * state, the error message and a log entry.
 */
using galneTra.Academics.ViewModels;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Humanizer;


namespace galneTra.UI.Desktop.Shared.ViewModels;

public sealed class StaffDisciplineAttendanceViewModel : ReactiveModelView
{
    #region ModelFields

    /// <summary>
    /// Inputs to every query filter. They keep their default values (an empty Id, or
    /// DateTime.MinValue) until set, and the can-execute check below treats those defaults as
    /// missing.
    /// </summary>
    private Id _disciplineId;
    private DateTime _endsOn;
    private Id _staffId;
    private DateTime _startOn;

    /// <summary>
    /// Formatted results shown by the view. They stay null until the command first completes the
    /// matching step, and they keep their old values if a later run fails partway.
    /// </summary>
    private string? _scheduleLoad;
    private string? _totalHoursTaught;
    private string? _staffAbsents;
    private string? _staffAttendanceRate;
    private string? _staffTardiness;
    private string? _staffTardinessRate;
    private string? _studentsAbsents;
    private string? _studentsAttendanceRate;
    private string? _studentsTardiness;
    private string? _studentsTardinessRate;

    #endregion

    /// <summary>
    /// Everything is wired here, so the order matters: Command is created before its
    /// ThrownExceptions, IsExecuting and auto-trigger subscriptions refer to it.
    /// </summary>
    public StaffDisciplineAttendanceViewModel(AssiduityClient service)
    {
        Title = galneTra.Academics.ViewModels.Resources.R.Attendances_Rate;
        Command = ReactiveCommand.CreateFromTask(
            async _ =>
            {
                // Each lambda captures this and reads the backing fields when it runs, not when
                // the array is built. If an input changes during a run, later queries in the same
                // run can use the newer value.
                var scheduleLoad = await service.StaffDisciplineScheduleLoad(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                // Results are assigned as each await returns, so the view fills in field by field
                // rather than all at once.
                ScheduleLoad = scheduleLoad.Humanize();

                var totalLoad = await service.StaffDisciplineScheduleLoad(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                TotalHoursTaught = totalLoad.Humanize();

                // The resource is used as a composite format string, and the count fills its first
                // placeholder.
                var timesLabel = galneTra.Academics.ViewModels.Resources.R.Model__0__times;

                var staffAbsentCount = await service.DisciplineAbsentCount(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                StaffAbsents = string.Format(timesLabel, staffAbsentCount);

                var staffAttendanceRate = await service.StaffDisciplineAttendanceRate(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                // F2 rounds to two decimals in the current culture before the percent sign is
                // appended; for example, 87.456 becomes "87.46 %".
                StaffAttendanceRate = $"{staffAttendanceRate:F2} %";

                var staffTardinessLabel = galneTra.Academics.ViewModels.Resources.R.Model__0__times;

                var staffTardinessCount = await service.StaffDisciplineTardinessCount(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                StaffTardiness = string.Format(staffTardinessLabel, staffTardinessCount);

                var staffTardinessRate = await service.StaffDisciplineTardinessRate(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                StaffTardinessRate = $"{staffTardinessRate:F2} %";

                // The calls run strictly in sequence. An exception from any one of them skips
                // every later step, including the Loaded state.
                var studentsAbsentCount = await service.DisciplineAbsentCount(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                var studentsAbsentLabel = galneTra.Academics.ViewModels.Resources.R.Model__0__times;

                StudentsAbsents = string.Format(studentsAbsentLabel, studentsAbsentCount);

                var studentsAttendanceRate = await service.StaffDisciplineAttendanceRate(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                StudentsAttendanceRate = $"{studentsAttendanceRate:F2} %";

                var studentsTardinessLabel = galneTra.Academics.ViewModels.Resources.R.Model__0__times;

                var studentsTardinessCount = await service.StaffDisciplineTardinessCount(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                StudentsTardiness = string.Format(studentsTardinessLabel, studentsTardinessCount);

                var studentsTardinessRate = await service.StaffDisciplineTardinessRate(new Action<QueryFilter>[]
                    {
                        queryFilter => queryFilter.StaffId = _staffId,
                        queryFilter => queryFilter.DisciplineId = _disciplineId,
                        queryFilter => queryFilter.StartOn = _startOn,
                        queryFilter => queryFilter.EndsOn = _endsOn
                    });

                StudentsTardinessRate = $"{studentsTardinessRate:F2} %";

                // Loaded is set only here, after every query has succeeded. IsExecuting sets
                // OnGoing at the start of each run.
                UxState = UxState.Loaded;
            },
            this
                .WhenAnyValue(
                    x => x.DisciplineId,
                    x => x.StaffId,
                    x => x.StartOn,
                    x => x.EndsOn)
                .Select(x =>
                {
                    // All four inputs must be set. A fresh instance has StartOn equal to
                    // DateTime.MinValue, so it reports false until every property has been given a
                    // value.
                    if (!((Id)x.Item1).IsEmpty &&
                        !((Id)x.Item2).IsEmpty &&
                        (DateTime)x.Item3 != DateTime.MinValue &&
                        (DateTime)x.Item4 != DateTime.MinValue)
                    {
                        return true;
                    }

                    // As a side effect, the can-execute check sets NoData whenever any input is
                    // missing. This also happens while the user is still filling the inputs in,
                    // and it overwrites Loaded from an earlier run.
                    UxState = UxState.NoData;
                    return false;
                }));


        // ReactiveCommand routes exceptions from the task here instead of rethrowing them. Without
        // this subscription, a failed query would not set UxState or ErrorText.
        Command
            .ThrownExceptions
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Exception;
                ErrorText = exception.Message;
                galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(exception);
            });

        // IsExecuting drives the busy indicator: OnGoing while the command runs. The end state
        // comes from the command body (Loaded) or the exception handler (Exception).
        Command
            .IsExecuting
            .Subscribe(isExecuting =>
            {
                if (isExecuting) UxState = UxState.OnGoing;
            });

        // Auto-run pipeline. Throttle waits until no input has changed for 500 ms and passes on
        // only the latest tuple; for example, edits at 0 ms and 300 ms produce one emission at 800
        // ms. DistinctUntilChanged drops a tuple equal to the previous emitted one. Each tuple
        // then waits for IsExecuting to report false, and Switch abandons that wait if a newer
        // tuple arrives. InvokeCommand runs Command only when its can-execute check is true.
        this
            .WhenAnyValue(
                x => x.DisciplineId,
                x => x.StaffId,
                x => x.StartOn,
                x => x.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Command.IsExecuting.Where(isExecuting => !isExecuting).Take(1))
            .Switch()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    #region Props

    /// <summary>
    /// Changing any of these four raises a property change, which re-evaluates can-execute and
    /// restarts the throttle window.
    /// </summary>
    public Id DisciplineId { get => _disciplineId; set => this.RaiseAndSetIfChanged(ref _disciplineId, value); }
    public DateTime EndsOn { get => _endsOn; set => this.RaiseAndSetIfChanged(ref _endsOn, value); }
    public Id StaffId { get => _staffId; set => this.RaiseAndSetIfChanged(ref _staffId, value); }
    public DateTime StartOn { get => _startOn; set => this.RaiseAndSetIfChanged(ref _startOn, value); }

    #endregion

    #region ModelsView Props

    /// <summary>
    /// Bound output properties. Assigning the same string again raises no notification.
    /// </summary>
    public string? ScheduleLoad { get => _scheduleLoad; set => this.RaiseAndSetIfChanged(ref _scheduleLoad, value); }
    public string? TotalHoursTaught { get => _totalHoursTaught; set => this.RaiseAndSetIfChanged(ref _totalHoursTaught, value); }
    public string? StaffAbsents { get => _staffAbsents; set => this.RaiseAndSetIfChanged(ref _staffAbsents, value); }
    public string? StaffAttendanceRate { get => _staffAttendanceRate; set => this.RaiseAndSetIfChanged(ref _staffAttendanceRate, value); }
    public string? StaffTardiness { get => _staffTardiness; set => this.RaiseAndSetIfChanged(ref _staffTardiness, value); }
    public string? StaffTardinessRate { get => _staffTardinessRate; set => this.RaiseAndSetIfChanged(ref _staffTardinessRate, value); }
    public string? StudentsAbsents { get => _studentsAbsents; set => this.RaiseAndSetIfChanged(ref _studentsAbsents, value); }
    public string? StudentsAttendanceRate { get => _studentsAttendanceRate; set => this.RaiseAndSetIfChanged(ref _studentsAttendanceRate, value); }
    public string? StudentsTardiness { get => _studentsTardiness; set => this.RaiseAndSetIfChanged(ref _studentsTardiness, value); }
    public string? StudentsTardinessRate { get => _studentsTardinessRate; set => this.RaiseAndSetIfChanged(ref _studentsTardinessRate, value); }
    #endregion
}
