/*
 * Loads attendance figures for one subject over a start and end date and exposes them as display
 * strings. A change to the subject or either date waits out a 500 ms quiet period and then runs
 * one command, which may run only when all three inputs are set. The command makes five service
 * calls one after another, each with the same date filter, and stores the formatted results.
 * UxState moves through Active, Completed, Warning or Failed.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public sealed class DisciplineAttendanceViewModel : ReactiveModelView
{
    /// <summary>
    /// The command lambdas read these fields when the calls run, so each call uses the values
    /// current at that moment, not the values at the time of the trigger.
    /// </summary>
    private Id _disciplineId;
    private string? _absents;
    private string? _attendanceRate;
    private string? _lates;
    private string? _latesRate;
    private string? _scheduleLoad;
    private DateTime _startOn;
    private DateTime _endsOn;

    public DisciplineAttendanceViewModel(AssiduityClient service)
    {
        Title = Lang.DisciplineAttendanceViewModel_Attendance;
        Command = ReactiveCommand.CreateFromTask(async _ =>
        {
            // Each filter action casts the QueryFilter to SearchFilter, and an instance of another
            // type would throw here. The calls are awaited in sequence, so a failure part way
            // keeps the properties already set and leaves the later ones unchanged.
            ScheduleLoad = (await service.DisciplineScheduleLoad(_disciplineId, new Action<QueryFilter>[]
            {
                e => ((SearchFilter)e).StartOn = _startOn, e => ((SearchFilter)e).EndsOn = _endsOn
            })).Humanize();
            Absents = string.Format(Lang._0__times_,
                await service.DisciplineAbsentsCount(_disciplineId, new Action<QueryFilter>[]
                {
                    e => ((SearchFilter)e).StartOn = _startOn, e => ((SearchFilter)e).EndsOn = _endsOn
                }));
            // F2 keeps two decimals, so 87.5 displays as "87.50 %" in a culture that uses a
            // period.
            AttendanceRate = $"{await service.DisciplineAttendanceRate(_disciplineId, new Action<QueryFilter>[]
            {
                e => ((SearchFilter)e).StartOn = _startOn, e => ((SearchFilter)e).EndsOn = _endsOn
            }):F2} %";
            Tardiness = string.Format(Lang._0__times_,
                await service.DisciplineTardinessCount(_disciplineId, new Action<QueryFilter>[]
                {
                    e => ((SearchFilter)e).StartOn = _startOn, e => ((SearchFilter)e).EndsOn = _endsOn
                }));
            TardinessRate = $"{await service.DisciplineTardinessRate(_disciplineId, new Action<QueryFilter>[]
            {
                e => ((SearchFilter)e).StartOn = _startOn, e => ((SearchFilter)e).EndsOn = _endsOn
            }):F2} %";
            UxState = UxState.Completed;
        }, this.WhenAnyValue(e => e.DisciplineId, e => e.StartOn, e => e.EndsOn).Select(g =>
        {
            // CanExecute needs all three inputs to differ from their defaults. If any is unset, it
            // sets Warning as a side effect and returns false, so InvokeCommand skips the run.
            if (g.Item1 != Id.Empty && g.Item2 != default && g.Item3 != default) return true;
            UxState = UxState.Warning;
            return false;
        }));

        // An exception from any of the five calls arrives here, sets Failed, shows its message and
        // is logged.
        Command.ThrownExceptions.SubscribeOn(RxApp.TaskpoolScheduler).Subscribe(exception =>
        {
            UxState = UxState.Failed;
            ErrorText = exception.Message;
            Loggy.Log(exception);
        });
        // Only the start of a run is handled here. The command body sets Completed itself.
        Command.IsExecuting.Subscribe(b =>
        {
            if (b) UxState = UxState.Active;
        });

        // Throttle emits only after 500 ms with no further change, so editing the dates triggers
        // one load. DistinctUntilChanged drops a triple equal to the last one emitted.
        this.WhenAnyValue(e => e.DisciplineId, e => e.StartOn, e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).DistinctUntilChanged()
            .Select(_ => Unit.Default).InvokeCommand(Command);
    }

    public Id DisciplineId
    {
        get => _disciplineId;
        set => this.RaiseAndSetIfChanged(ref _disciplineId, value);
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

    public string? ScheduleLoad
    {
        get => _scheduleLoad;
        set => this.RaiseAndSetIfChanged(ref _scheduleLoad, value);
    }

    public string? Absents
    {
        get => _absents;
        set => this.RaiseAndSetIfChanged(ref _absents, value);
    }

    public string? AttendanceRate
    {
        get => _attendanceRate;
        set => this.RaiseAndSetIfChanged(ref _attendanceRate, value);
    }

    /// <summary>
    /// Tardiness and TardinessRate are stored in _lates and _latesRate.
    /// </summary>
    public string? Tardiness
    {
        get => _lates;
        set => this.RaiseAndSetIfChanged(ref _lates, value);
    }

    public string? TardinessRate
    {
        get => _latesRate;
        set => this.RaiseAndSetIfChanged(ref _latesRate, value);
    }
}
