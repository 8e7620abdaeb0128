/*
 * Loads attendance and lateness figures for one staff member and discipline over a date range and
 * exposes them as display strings. Four input properties feed two reactive pipelines: one decides
 * whether the command may run, and the other waits for edits to settle before invoking the
 * command. The command awaits each service query in turn and formats every result into its output
 * property. UxState follows the command through busy, ready, unstable and error states. Exceptions
 * from any query go to the error handler rather than to the caller.
 */
using System.Reactive;
using System.Reactive.Linq;

using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Extensions;
using galneTra.Platform.WPF.Shared.Logging;

using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class StaffDisciplineAttendanceViewModel : ReactiveModelView
{
    /// <summary>
    /// These are backing fields. The four inputs are read by the filter lambdas when the service
    /// calls them, so each query sees the values current at that moment.
    /// </summary>
    private Id _disciplineId;
    private DateTime _endsOn;
    private string _scheduleLoad;
    private string _staffAbsents;
    private string _staffAttendanceRate;
    private Id _staffId;
    private string _staffTardiness;
    private string _staffTardinessRate;
    private DateTime _startOn;
    private string _studentsAbsents;
    private string _studentsAttendanceRate;
    private string _studentsTardiness;
    private string _studentsTardinessRate;
    private string _totalHoursTaught;

    /// <summary>
    /// Creates a new viewmodel for staff's presence with discipline and students attendances.
    /// </summary>
    public StaffDisciplineAttendanceViewModel(AssiduityClient service)
    {
        Title = Lang.Attendances_Rate;

        // Queries run one after another, each awaited before the next. Every output is assigned as
        // soon as its result arrives, so if a later query throws, earlier outputs already hold new
        // values while later ones keep the previous run's text.
        Command = ReactiveCommand.CreateFromTask(async _ =>
        {
            // Each query gets two callbacks that cast the filter argument to SearchFilter and set
            // its start and end dates from the backing fields. An argument of any other type would
            // throw InvalidCastException inside the command.
            ScheduleLoad = (await service.StaffDisciplineScheduleLoad(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; })).Humanize();

            TotalHoursTaught = (await service.HoursTaught(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; })).Humanize();

            // The localized format string is filled with the raw count through string.Format, so
            // its first placeholder receives the number.
            string hrs = Lang.Model__0__times;

            StaffAbsents = string.Format(hrs, await service.StaffDisciplineAbsentCount(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }));

            // F2 rounds to two decimals in the current culture before the percent sign is
            // appended, so 87.456 shows as 87.46 %.
            StaffAttendanceRate = $"{await service.StaffDisciplineAttendanceRate(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }):F2} %";

            StaffTardiness = string.Format(hrs, await service.StaffDisciplineTardinessCount(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }));

            StaffTardinessRate = $"{await service.StaffDisciplineTardinessRate(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }):F2} %";

            StudentsAbsents = string.Format(Lang.Model__0__times,
                await service.StaffDisciplineAbsentCount(_staffId, _disciplineId,
                    e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }));

            StudentsAttendanceRate = $"{await service.StaffDisciplineAttendanceRate(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }):F2} %";

            hrs = Lang.Model__0__times;

            StudentsTardiness =
                string.Format(hrs, await service.StaffDisciplineTardinessCount(_staffId, _disciplineId,
                    e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }));

            StudentsTardinessRate = $"{await service.StaffDisciplineTardinessRate(_staffId, _disciplineId,
                e => { ((SearchFilter)e).StartOn = _startOn; }, e => { ((SearchFilter)e).EndsOn = _endsOn; }):F2} %";

            // The state is set explicitly once all queries finish.
            UxState = UxState.Ready;
        },
        this.WhenAnyValue(e => e.DisciplineId, l => l.StaffId, e => e.StartOn, e => e.EndsOn)
            .Select(e =>
            {
                if (!e.Item1.IsEmpty && !e.Item2.IsEmpty && e.Item3 != default(DateTime) &&
                    e.Item4 != default(DateTime))
                {
                    return true;
                }

                // Besides returning false, this projection marks the view as unstable, each time
                // the inputs change while still incomplete.
                UxState = UxState.Unstable;

                return false;
            }));

        // Any query failure ends here: the state becomes Error, the exception message is shown and
        // the exception is logged.
        Command.ThrownExceptions
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Error;
                ErrorText = exception.Message;

                Loggy.Log(exception);
            });

        // This shows Busy while the command runs; the end state comes from the command body (Ready)
        // or the exception handler (Error).
        Command.IsExecuting.Subscribe(isExecuting => { if (isExecuting) UxState = UxState.Busy; });

        // Throttling on the main thread waits for 500 ms without changes, so edits at 0, 200 and
        // 400 ms trigger a single run near 900 ms with the last values. DistinctUntilChanged then
        // drops a settled tuple equal to the previous one, and InvokeCommand skips the run while
        // the command cannot execute.
        this.WhenAnyValue(e => e.DisciplineId, l => l.StaffId, e => e.StartOn, e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Command.IsExecuting.Where(isExecuting => !isExecuting).Take(1))
            .Switch()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    /// <summary>
    /// RaiseAndSetIfChanged raises a change notification only when the value actually differs, and
    /// that notification is what the WhenAnyValue pipelines observe.
    /// </summary>
    public Id DisciplineId
    {
        get => _disciplineId;

        set => this.RaiseAndSetIfChanged(ref _disciplineId, value);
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

    /// <summary>
    /// The output properties hold formatted text and are written only by the command.
    /// </summary>
    public string ScheduleLoad
    {
        get => _scheduleLoad;

        set => this.RaiseAndSetIfChanged(ref _scheduleLoad, value);
    }

    public string TotalHoursTaught
    {
        get => _totalHoursTaught;

        set => this.RaiseAndSetIfChanged(ref _totalHoursTaught, value);
    }

    public string StaffAbsents
    {
        get => _staffAbsents;

        set => this.RaiseAndSetIfChanged(ref _staffAbsents, value);
    }

    public string StaffAttendanceRate
    {
        get => _staffAttendanceRate;

        set => this.RaiseAndSetIfChanged(ref _staffAttendanceRate, value);
    }

    public string StaffTardiness
    {
        get => _staffTardiness;

        set => this.RaiseAndSetIfChanged(ref _staffTardiness, value);
    }

    public string StaffTardinessRate
    {
        get => _staffTardinessRate;

        set => this.RaiseAndSetIfChanged(ref _staffTardinessRate, value);
    }

    public string StudentsAbsents
    {
        get => _studentsAbsents;

        set => this.RaiseAndSetIfChanged(ref _studentsAbsents, value);
    }

    public string StudentsAttendanceRate
    {
        get => _studentsAttendanceRate;

        set => this.RaiseAndSetIfChanged(ref _studentsAttendanceRate, value);
    }

    public string StudentsTardiness
    {
        get => _studentsTardiness;

        set => this.RaiseAndSetIfChanged(ref _studentsTardiness, value);
    }

    public string StudentsTardinessRate
    {
        get => _studentsTardinessRate;

        set => this.RaiseAndSetIfChanged(ref _studentsTardinessRate, value);
    }
}
