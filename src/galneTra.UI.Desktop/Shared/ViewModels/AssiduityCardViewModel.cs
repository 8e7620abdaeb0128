/*
 * Loads and shows attendance figures for one staff member or student over a date range. Setting
 * OwnerId, StartOn or EndsOn starts Command after a 500 ms quiet period. Command sends six client
 * queries at once and writes each result as display text into its own property. The constructor's
 * isStudent flag chooses the staff or the student queries for the object's whole life. UxState
 * follows each run: Warning while the owner or a date is unset, Loading during a run, Success
 * after it, and Error with ErrorText when a query throws.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using galneTra.Academics.Scheduling;
using Humanizer;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class AssiduityCardViewModel : ReactiveModelView
{
    /// <summary>
    /// The default range runs from one month before today to the end of today, so a new card covers
    /// the past month until the dates are changed.
    /// </summary>
    private DateTime _endsOn = DateTime.Today.EndOfDay();
    /// <summary>
    /// Read directly by every query filter; canExecute blocks runs while it equals Id.Empty.
    /// </summary>
    private Id _ownerId;
    private DateTime _startOn = DateTime.Today.AddMonths(-1);

    public AssiduityCardViewModel(AssiduityClient client, bool isStudent)
    {
        Title = galneTra.Academics.ViewModels.Resources.R.AttendanceModelViewModel_Attendance;

        // A run is allowed only when an owner is set and neither date holds the default DateTime.
        var canExecute = this.WhenAnyValue(x => x.OwnerId, x => x.StartOn, x => x.EndsOn)
            .Select(g =>
            {
                if (g.Item1 != Id.Empty && g.Item2 != default && g.Item3 != default) return true;
                // Setting Warning is a side effect of evaluating the check, so an incomplete
                // owner-and-dates triple shows a warning instead of starting a run.
                UxState = UxState.Warning;
                return false;
            });

        Command = ReactiveCommand.CreateFromTask(async _ =>
            {
                // isStudent is fixed at construction, so one instance always queries either the
                // staff endpoints or the student endpoints, never both.
                if (!isStudent)
                {
                    // The six queries run in parallel and each writes only its own property, so
                    // their completion order does not matter.
                    var tasks = new[]
                    {
                        Task.Run(async () => ScheduleLoad = (await client.StaffScheduleLoad(e =>
                            {
                                // The filter takes the owner and the range from the backing fields
                                // when this request is built; Humanizer then turns the result into
                                // readable text.
                                e.StaffId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }))
                            .Humanize()),
                        Task.Run(async () => WeeklyLoad = (await client.StaffWeekLyLoad(e =>
                            {
                                e.StaffId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }))
                            .Humanize()),
                        Task.Run(async () => TotalAbsent = string.Format(R._0__times, await client.StaffAbsentsCount(e =>
                        {
                            // The count becomes the single format argument of the R._0__times
                            // resource pattern.
                            e.StaffId = _ownerId;
                            e.StartOn = _startOn;
                            e.EndsOn = _endsOn;
                        }))),
                        Task.Run(async () => AttendanceRate = (await client.StaffAttendanceRate(e =>
                            {
                                // The rate is divided by 100 after the await because the "P"
                                // format multiplies its value by 100 again when it renders the
                                // percentage.
                                e.StaffId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }) / 100)
                            .ToString("P")),
                        Task.Run(async () => TotalLate = string.Format(R._0__times, await client.StaffTardinessCount(e =>
                        {
                            e.StaffId = _ownerId;
                            e.StartOn = _startOn;
                            e.EndsOn = _endsOn;
                        }))),
                        Task.Run(async () => TardinessRate = (await client.StaffTardinessRate(e =>
                            {
                                e.StaffId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }) / 100)
                            .ToString("P"))
                    };
                    // WhenAll waits for all six queries. If any of them throws, the run faults and
                    // ThrownExceptions reports it, while values already written stay on screen.
                    await Task.WhenAll(tasks);
                }
                else
                {
                    // These are the same six queries as the staff branch, keyed by StudentId
                    // instead of StaffId and formatted the same way.
                    var tasks = new[]
                    {
                        Task.Run(async () => ScheduleLoad = (await client.StudentScheduleLoad(e =>
                            {
                                e.StudentId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }))
                            .Humanize()),
                        Task.Run(async () => WeeklyLoad = (await client.StudentWeekLyLoad(e =>
                            {
                                e.StudentId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }))
                            .Humanize()),
                        Task.Run(async () => TotalAbsent = string.Format(R._0__times, await client.StudentAbsentsCount(e =>
                        {
                            e.StudentId = _ownerId;
                            e.StartOn = _startOn;
                            e.EndsOn = _endsOn;
                        }))),
                        Task.Run(async () => AttendanceRate = (await client.StudentAttendanceRate(e =>
                            {
                                e.StudentId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }) / 100)
                            .ToString("P")),
                        Task.Run(async () => TotalLate = string.Format(R._0__times, await client.StudentTardinessCount(e =>
                        {
                            e.StudentId = _ownerId;
                            e.StartOn = _startOn;
                            e.EndsOn = _endsOn;
                        }))),
                        Task.Run(async () => TardinessRate = (await client.StudentTardinessRate(e =>
                            {
                                e.StudentId = _ownerId;
                                e.StartOn = _startOn;
                                e.EndsOn = _endsOn;
                            }) / 100)
                            .ToString("P"))
                    };
                    await Task.WhenAll(tasks);
                }
            }, canExecute);

        // Any failed run ends up in the Error state. ErrorText shows only the exception message,
        // and the full exception goes to the log.
        Command.ThrownExceptions.SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Error;
                ErrorText = exception.Message;
                WpfLogger.Log(exception);
            });

        // This handler only switches to Loading when a run starts. A run that finishes
        // successfully sets the Success state through the command's result.
        Command.IsExecuting.Subscribe(b =>
        {
            if (b) UxState = UxState.Loading;
        });

        // Fires once per successful run, after every query of that run has written its property,
        // and switches the card to Success.
        Command.Subscribe(_ => UxState = UxState.Success);

        // Any change to the person or either date reloads the card. DistinctUntilChanged drops
        // repeats of the same triple. Throttle waits until 500 ms pass with no further change, so
        // editing a date range fires one load, not one per keystroke. A change made during a load
        // waits for it to end; InvokeCommand skips the call while canExecute is false.
        this.WhenAnyValue(x => x.OwnerId, x => x.StartOn, x => x.EndsOn)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.TaskpoolScheduler)
            .Select(_ => Unit.Default)
            .Select(u => Command.IsExecuting.Where(x => !x).Take(1).Select(_ => u))
            .Switch()
            .InvokeCommand(Command);
    }

    /// <summary>
    /// Raising a change here feeds the reload pipeline built in the constructor, so assigning a new
    /// owner reloads the card.
    /// </summary>
    public Id OwnerId
    {
        get => _ownerId;
        set => this.RaiseAndSetIfChanged(ref _ownerId, value);
    }

    /// <summary>
    /// The six display properties hold formatted strings, not raw numbers, and each stays null
    /// until a query first writes it.
    /// </summary>
    public string? ScheduleLoad
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string? WeeklyLoad
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string? TotalLate
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string? TardinessRate
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string? TotalAbsent
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    public string? AttendanceRate
    {
        get;
        set => this.RaiseAndSetIfChanged(ref field, value);
    }

    /// <summary>
    /// Changing the start date restarts the 500 ms throttle before a reload.
    /// </summary>
    public DateTime StartOn
    {
        get => _startOn;
        set => this.RaiseAndSetIfChanged(ref _startOn, value);
    }

    /// <summary>
    /// Changing the end date restarts the same throttle as StartOn.
    /// </summary>
    public DateTime EndsOn
    {
        get => _endsOn;
        set => this.RaiseAndSetIfChanged(ref _endsOn, value);
    }

    /// <summary>
    /// Takes no input and returns Unit. Its canExecute is the owner-and-dates check, and the
    /// constructor's pipeline invokes it after changes settle.
    /// </summary>
    public ReactiveCommand<Unit, Unit> Command { get; }
}
