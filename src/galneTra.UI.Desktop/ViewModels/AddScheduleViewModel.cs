/*
 * Drives the dialog that plans a recurring schedule or a single evaluation: it holds the chosen
 * course, teacher, activity, room, date range, time span and weekdays, loads the choice lists from
 * server clients, and asks the server again whether group, teacher and room are free whenever
 * those inputs change. Loading is chained: courses load first, a selected course loads its
 * teachers, and a selected activity loads its rooms, with each list keeping or replacing the
 * current selection when its load completes. Check results are cached in fields that CanExecute
 * reads together with local rules, and GetForm copies the selection into the Schedule model.
 * Failures from every command go to one handler that puts the dialog into its error state.
 */
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Reactive.Concurrency;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.ViewModels.Scheduling.Schedules;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Activities.Forms;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;
using galneTra.UI.Desktop.Platform.Converters;
using Microsoft.Extensions.DependencyInjection;
using galneTra.Platform.WPF.Shared.Logging;
using Polly;
using Index = galneTra.Platform.Standard.Models.Menus.Index;

namespace galneTra.UI.Desktop.ViewModels;

public class AddScheduleViewModel : ReactiveModelView
{
    /// <summary>
    /// Set once in the constructor; when true the plan covers a single evaluation day, and the date
    /// pipeline, GetForm and the messages in CanExecute all branch on it.
    /// </summary>
    private readonly bool _isEvaluationsOnly;
    /// <summary>
    /// Model edited by the dialog; GetForm writes the selection into this instance in place and
    /// returns it.
    /// </summary>
    private galneTra.Platform.ViewModels.Scheduling.Schedules.ScheduleModel _schedule;
    private bool _onMonday;
    private bool _onTuesday;
    private bool _onWednesday;
    private bool _onThursday;
    private bool _onFriday;
    private bool _onSaturday;
    private bool _onSunday;

    /// <summary>
    /// Weekdays in the order they were ticked, kept in step with the OnX flags by their setters;
    /// every free-check request sends a copy of it, and CanExecute rejects the plan when it is
    /// empty.
    /// </summary>
    private readonly ObservableCollection<DayOfWeek> _dayOfWeeks = [];
    /// <summary>
    /// Selections start as empty models rather than null, but the list-load callbacks may later set
    /// them to null when a loaded list is empty.
    /// </summary>
    private ActivityModel _activity = new();
    private CourseModel _course = new();
    private RoomModel _room = new();
    private Id _groupId = Id.Empty;
    private StaffModel _staff = new();

    /// <summary>
    /// Localized labels bound by the view.
    /// </summary>
    public string AddEvaluationTitle { get; } = Lang.Plan_an_Evaluation;
    public string EvaluationDate { get; set; } = Lang.Evaluation_date;
    public string CourseName { get; } = Lang.Course;
    public string TeacherName { get; } = Lang.Teacher;
    public string ActivityName { get; } = Lang.Activity;
    public string RoomName { get; } = Lang.Room;
    public string StartTimeName { get; } = Lang.Start_Time;
    public string EndTimeName { get; } = Lang.End_Time;
    public string StartOnName { get; } = Lang.Start_Date;
    public string EndsOnName { get; } = Lang.End_Date;
    public string Mon { get; } = Lang.Mon;
    public string Tue { get; } = Lang.Tue;
    public string Wed { get; } = Lang.Wed;
    public string Thu { get; } = Lang.Thu;
    public string Fri { get; } = Lang.Fri;
    public string Sat { get; } = Lang.Sat;
    public string Sun { get; } = Lang.Sun;
    public string RepeatEveryMonday { get; } = Lang.Repeat_Every_Monday;
    public string RepeatEveryTuesday { get; } = Lang.Repeat_Every_Tuesday;
    public string RepeatEveryWednesday { get; } = Lang.Repeat_Every_Wednesday;
    public string RepeatEveryThursday { get; } = Lang.Repeat_Every_Thursday;
    public string RepeatEveryFriday { get; } = Lang.Repeat_Every_Friday;
    public string RepeatEverySaturday { get; } = Lang.Repeat_Every_Saturday;
    public string RepeatEverySunday { get; } = Lang.Repeat_Every_Sunday;

    /// <summary>
    /// Last results of the group, teacher and room checks, written by the subscriptions on each
    /// command and read by CanExecute; until a check returns they keep this initial value.
    /// </summary>
    private galneTra.Platform.Standard.Models.Error _groupState = new(Lang.ErrorSmile, string.Empty);
    private galneTra.Platform.Standard.Models.Error _staffState = new(Lang.ErrorSmile, string.Empty);
    private galneTra.Platform.Standard.Models.Error _roomState = new(Lang.ErrorSmile, string.Empty);
    private DateTime _startOn = DateTime.Now;
    private DateTime _endsOn = DateTime.Now;
    /// <summary>
    /// Times are stored as time-of-day spans; the default 8:00 to 10:00 already meets the
    /// end-after-start rule that gates the check commands.
    /// </summary>
    private TimeSpan _startTime = TimeSpan.FromHours(8);
    private TimeSpan _endTime = TimeSpan.FromHours(10);
    private string _addEvaluationSubTitle = Lang.Plan_an_Evaluation;

    /// <summary>
    /// Builds the whole reactive graph, so the order of steps matters: commands are created before
    /// the subscriptions that refer to them, and the initial loads and first checks run only at the
    /// end, once every pipeline is in place to react to the values they produce.
    /// </summary>
    public AddScheduleViewModel(Id groupId, Id scheduleId, bool isEvaluationsOnly)
    {
        _isEvaluationsOnly = isEvaluationsOnly;

        var schedule = new ScheduleModel();

        // An empty id means a new plan; otherwise the stored schedule is fetched and the callback
        // replaces the local model and Schedule, then prefills the form. The check commands
        // capture this local variable, so they read whichever model it holds at the time they run.
        if (!scheduleId.IsEmpty)
        {
            App.Run
            (
                App.GetOrDefault<Sdk.Scheduling.ScheduleClient>().ByIdAsync(scheduleId), result =>
                {
                    schedule = result;
                    Schedule = result;

                    // Only a schedule with an id prefills the form: each selection is matched by id in its
                    // list, stored dates are converted to local time, a missing time becomes midnight because
                    // only the time of the default DateTime is kept, and the weekday flags come from ByDay,
                    // which also fills _dayOfWeeks through the flag setters.
                    if(schedule.Id != default)
                    {
                        Course = Courses?.FirstOrDefault(e => e.DisciplineId == schedule.DisciplineId);
                        Activity = Activities.FirstOrDefault(e => e.Id == schedule.ActivityId);
                        Room = Rooms.FirstOrDefault(e => e.Id == schedule.RoomId);
                        Staff = Staffs.FirstOrDefault(e => e.Id == schedule.TeacherId);

                        StartOn = schedule.RRule.StartOn.LocalDateTime();
                        EndsOn = schedule.RRule.EndsOn.LocalDateTime();
                        StartAt = schedule.RRule.StartAt ?? default;
                        EndsAt = schedule.RRule.EndsAt ?? default;

                        OnMonday = schedule.RRule.ByDay.Contains(DayOfWeek.Monday);
                        OnTuesday = schedule.RRule.ByDay.Contains(DayOfWeek.Tuesday);
                        OnWednesday = schedule.RRule.ByDay.Contains(DayOfWeek.Wednesday);
                        OnFriday = schedule.RRule.ByDay.Contains(DayOfWeek.Friday);
                        OnThursday = schedule.RRule.ByDay.Contains(DayOfWeek.Thursday);
                        OnSaturday = schedule.RRule.ByDay.Contains(DayOfWeek.Saturday);
                        OnSunday = schedule.RRule.ByDay.Contains(DayOfWeek.Sunday);
                    }
                }
            );
        }

        Title = Lang.Plan_a_Schedule;
        Schedule = schedule;
        GroupId = groupId;

        // Asks the server whether the group is free for the course requirement on the ticked
        // weekdays within the chosen dates and times. Each of the four callbacks fills one field
        // of the query filter: dates are cut to their date part and times converted to TimeOnly.
        // The command can run only while the end date is not before the start date and the end
        // time is strictly after the start time, so 8:00 to 10:00 passes and 10:00 to 10:00 does
        // not.
        IsGroupFree = ReactiveCommand.CreateFromTask
        (
            async () =>
            {
                return await App.GetOrDefault<Sdk.Scheduling.ScheduleClient>().IsGroupFree
                (
                    GroupId,
                    Course?.Requirement,
                    [.. _dayOfWeeks],
                    schedule.Id,
                    queryFilter =>
                    {
                        queryFilter.StartOn = StartOn.Date;
                    },
                    queryFilter =>
                    {
                        queryFilter.EndsOn = EndsOn.Date;
                    },
                    queryFilter =>
                    {
                        queryFilter.StartAt = _startTime.ToTimeOnly();
                    },
                    queryFilter =>
                    {
                        queryFilter.EndsAt = _endTime.ToTimeOnly();
                    }
                );
            },
            this.WhenAnyValue
            (
                e => e.StartOn,
                e => e.EndsOn,
                e => e.StartAt,
                e => e.EndsAt,
                (a, b, c, d) => b >= a && d > c
            )
        );

        // Uses the same time gate as the group check. No server call is made when the activity
        // does not need a teacher or is graded, and the result is then Ok; when a teacher is
        // needed but none is picked, or the None entry with an empty id is selected, the result is
        // BadRequest.
        IsStaffFree = ReactiveCommand.CreateFromTask
        (
            async () =>
            {
                if (_activity?.IsStaffRequired != true || (Activity?.IsGraded ?? false))
                {
                    return galneTra.Platform.Standard.Models.Error.Ok;
                }

                if (_staff is null || _staff.Id.IsEmpty)
                {
                    return galneTra.Platform.Standard.Models.Error.BadRequest;
                }

                return await App.GetOrDefault<Sdk.Scheduling.ScheduleClient>().IsStaffFree
                (
                    _staff.Id,
                    [.. _dayOfWeeks],
                    schedule.Id,
                    queryFilter =>
                    {
                        queryFilter.StartOn = StartOn.Date;
                    },
                    queryFilter =>
                    {
                        queryFilter.EndsOn = EndsOn.Date;
                    },
                    queryFilter =>
                    {
                        queryFilter.StartAt = _startTime.ToTimeOnly();
                    },
                    queryFilter =>
                    {
                        queryFilter.EndsAt = _endTime.ToTimeOnly();
                    }
                );
            },
            this.WhenAnyValue
            (
                e => e.StartOn,
                e => e.EndsOn,
                e => e.StartAt,
                e => e.EndsAt,
                (a, b, c, d) => b >= a && d > c
            )
        );

        // Room check with the same time gate: with no room or the No room entry nothing reaches the
        // server, and the result is BadRequest only when the activity requires a room.
        IsRoomFree = ReactiveCommand.CreateFromTask
        (
            async () =>
            {
                if (_room is null || _room.Id.IsEmpty)
                {
                    return _activity?.IsRoomRequired == true ? galneTra.Platform.Standard.Models.Error.BadRequest : galneTra.Platform.Standard.Models.Error.Ok;
                }

                return await App.GetOrDefault<Sdk.Scheduling.ScheduleClient>().IsRoomFree
                (
                    Room.Id,
                    [.. _dayOfWeeks],
                    schedule.Id,
                    queryFilter =>
                    {
                        queryFilter.StartOn = StartOn.Date;
                    },
                    queryFilter =>
                    {
                        queryFilter.EndsOn = EndsOn.Date;
                    },
                    queryFilter =>
                    {
                        queryFilter.StartAt = _startTime.ToTimeOnly();
                    },
                    queryFilter =>
                    {
                        queryFilter.EndsAt = _endTime.ToTimeOnly();
                    }
                );
            },
            this.WhenAnyValue
            (
                e => e.StartOn,
                e => e.EndsOn,
                e => e.StartAt,
                e => e.EndsAt,
                (a, b, c, d) => b >= a && d > c
            )
        );

        // Loads the group's courses once GroupId is non-empty. The item callback skips ids that
        // are already listed, so a rerun appends only new courses. The completion callback keeps
        // the current course if it is still listed and otherwise picks the first one, or null when
        // none came back. It then fetches the group by the constructor's groupId and fills both
        // subtitles with its number and track number; a null group formats those as empty text.
        DisciplinesCmd = this.Of<CourseModel>
        (
            () => App.GetOrDefault<Sdk.Studies.CourseClient>().Query(_groupId),
            this.WhenAnyValue(e => e.GroupId, e => !e.IsEmpty),
            item =>
            {
                if (Courses.ContainsBy(e => e.Id == item.Id))
                {
                    return;
                }

                Courses.Add(item);
            },
            () =>
            {
                if (Course is null || Courses.All(s => s.Id != Course?.Id))
                {
                    // Clearing before reselecting makes the selection pass through null; the
                    // Course pipeline that reloads teachers filters nulls out.
                    Course = null;
                    Course = Courses.FirstOrDefault();
                }

                App.Run
                (
                    App.GetOrDefault<Sdk.Branches.GroupClient>().ByIdAsync(groupId), group =>
                    {
                        SubTitle = string.Format(Lang.Plan_a_schedule_for__0_____1_, group?.Number, group?.Track?.Number);
                        AddEvaluationSubTitle = string.Format(Lang.Plan_an_evaluation_for__0_____1_, group?.Number, group?.Track?.Number);
                    }
                );
            }
        );

        // Loads the teachers of the selected course's discipline; it can run only while a course
        // with a non-empty id is selected.
        StaffsCmd = this.Of<StaffModel>
        (
            () => App.GetOrDefault<Sdk.Studies.DisciplineClient>().Staffs(Course.DisciplineId),
            this.WhenAnyValue(e => e.Course, e => e is not null && e.Id.IsEmpty == false),
            item =>
            {
                if (Staffs.ContainsBy(e => e.Id == item.Id))
                {
                    return;
                }

                Staffs.Add(item);
            },
            () =>
            {
                if (Staff is null || Staffs.All(s => s.Id != Staff?.Id))
                {
                    // When the activity does not need a teacher, a None entry with an empty id is
                    // appended after the loaded teachers, so FirstOrDefault still picks a real
                    // teacher when one exists and falls back to None only when the list had no
                    // other entry.
                    if (Activity is not null && Activity.IsStaffRequired == false)
                    {
                        Staffs.Add(new StaffModel { Id = Id.Empty, Account = new AccountModel { FirstName = Lang.None } });
                    }

                    Staff = null;
                    Staff = Staffs.FirstOrDefault();
                }
            }
        );

        // Regular and evaluation activities come from the same client call with a different
        // boolean flag set, and both fill the shared Activities list; the constructor runs only
        // the one that matches the mode. The completion callback keeps or replaces the current
        // activity the same way the course list does.
        ActivitiesCmd = this.Of<ActivityModel>
        (
            () => App.GetOrDefault<Sdk.Studies.ActivityClient>().All(App.Settings.Account.SchoolId,
                false, true, false, false, false, false, default),
            null,
            item =>
            {
                if (Activities.ContainsBy(e => e.Id == item.Id))
                {
                    return;
                }

                Activities.Add(item);
            },
            () =>
            {
                if (Activity is null || Activities.All(s => s.Id != Activity?.Id))
                {
                    Activity = null;
                    Activity = Activities.FirstOrDefault();
                }
            });

        EvaluationsCmd = this.Of<ActivityModel>
        (
            () => App.GetOrDefault<Sdk.Studies.ActivityClient>().All(App.Settings.Account.SchoolId,
                false, false, true, false, false, false, default),
            null,
            item =>
            {
                if (Activities.ContainsBy(e => e.Id == item.Id))
                {
                    return;
                }

                Activities.Add(item);
            },
            () =>
            {
                if (Activity is null || Activities.All(s => s.Id != Activity?.Id))
                {
                    Activity = null;
                    Activity = Activities.FirstOrDefault();
                }
            }
        );

        // Loads the rooms of the selected activity and can run only while an activity with a
        // non-empty id is selected. When the room is missing from the list and the activity does
        // not need a room, a No room entry with an empty id is appended before the first entry is
        // chosen.
        RoomsCmd = this.Of<RoomModel>
        (
            () => App.GetOrDefault<Sdk.Studies.ActivityClient>().Rooms(_activity?.Id),
            this.WhenAnyValue(e => e.Activity, e => e is not null && e.Id.IsEmpty == false),
            item =>
            {
                if (Rooms.ContainsBy(e => e.Id == item.Id))
                {
                    return;
                }

                Rooms.Add(item);
            },
            () =>
            {
                if (Room is null || Rooms.All(s => s.Id != Room?.Id))
                {
                    Room = null;

                    if (Activity is not null && Activity.IsRoomRequired == false)
                    {
                        Rooms.Add(new RoomModel { Name = Lang.No_room, Id = Id.Empty });
                    }

                    Room = Rooms.FirstOrDefault();
                }
            }
        );

        // Saves a record copy of Schedule whose RRule is rebuilt from the constructor's local
        // schedule, with the start and end dates cut to their date part; a missing date becomes
        // the date of the default DateTime.
        AddSchedule = ReactiveCommand.CreateFromTask
        (
            async () =>
            {
                var newSchedule = Schedule with { };

                newSchedule.RRule = schedule.RRule with
                {
                    StartOn = Schedule.RRule.StartOn.GetValueOrDefault().Date,
                    EndsOn = Schedule.RRule.EndsOn.GetValueOrDefault().Date
                };

                return await App.GetOrDefault<Sdk.Scheduling.ScheduleClient>().AddAsync(newSchedule);
            }
        );

        // Runs the three checks together. It can run only when all three can, which the shared
        // time gate decides. Each child's result still reaches its own subscription below,
        // which stores it in the matching state field.
        Check = ReactiveCommand.CreateCombined
        (
            [IsGroupFree, IsStaffFree, IsRoomFree]
        );

        _ = Check
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe();

        // Failures from every command, and from this view model itself, end up here: the dialog
        // switches to its error state, shows the exception message and logs the exception.
        _ = Observable.Merge
            (
                ThrownExceptions,
                IsGroupFree.ThrownExceptions,
                IsStaffFree.ThrownExceptions,
                IsRoomFree.ThrownExceptions,
                AddSchedule.ThrownExceptions,
                Check.ThrownExceptions,
                DisciplinesCmd.ThrownExceptions,
                StaffsCmd.ThrownExceptions,
                ActivitiesCmd.ThrownExceptions,
                EvaluationsCmd.ThrownExceptions,
                RoomsCmd.ThrownExceptions
            )
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Error;
                ErrorText = exception.Message;
                Loggy.Log(exception);
            });

        _ = IsGroupFree
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(state => { _groupState = state; });

        _ = IsStaffFree
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(state => { _staffState = state; });

        _ = IsRoomFree
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(state => { _roomState = state; });

        // Marks the dialog as loading when a check starts; the end of execution is ignored here.
        _ = Check.IsExecuting
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe(isExecuting =>
            {
                if (isExecuting)
                {
                    UxState = UxState.Loading;
                }
            });

        // Any change to the date range or times runs all checks again. In evaluation mode it first
        // pins the end date to the start date and replaces the weekday list with the start date's
        // weekday, so an evaluation always covers one day. Assigning EndsOn can re-enter this
        // pipeline once, and on that second pass the assigned values are equal, so no further
        // change is raised.
        _ = this.WhenAnyValue(e => e.StartOn.Date, e => e.EndsOn.Date, e => e.StartAt, e => e.EndsAt)
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .DistinctUntilChanged()
            .Do(e =>
            {
                if (_isEvaluationsOnly)
                {
                    EndsOn = StartOn;
                    _dayOfWeeks.Clear();
                    _dayOfWeeks.Add(_startOn.Date.DayOfWeek);
                }
            })
            .Select(e => Unit.Default)
            .InvokeCommand(Check);

        // Ticking or unticking any weekday runs all checks again; the flag setters update
        // _dayOfWeeks before they raise the change, so the checks already see the new set of days.
        _ = this.WhenAnyValue(e => e.OnMonday, e => e.OnTuesday, e => e.OnWednesday, e => e.OnThursday, e => e.OnFriday, e => e.OnSaturday, e => e.OnSunday)
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .DistinctUntilChanged()
            .Select(e => Unit.Default)
            .InvokeCommand(Check);

        // A newly picked teacher is checked on its own, but only a real teacher with a non-empty
        // id and only while the end time is after the start time.
        _ = this.WhenAnyValue(e => e.Staff)
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Where(e => e is { } && e.Id.IsEmpty == false && _endTime > _startTime)
            .DistinctUntilChanged()
            .Select(e => Unit.Default)
            .InvokeCommand(IsStaffFree);

        // A newly picked room other than No room is checked on its own.
        _ = this.WhenAnyValue(e => e.Room)
            .Where(e => e is { } && e.Id.IsEmpty == false)
            .DistinctUntilChanged()
            .Select(e => Unit.Default)
            .InvokeCommand(IsRoomFree);

        // Picking a course reloads its teachers.
        _ = this.WhenAnyValue(e => e.Course)
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Where(e => e is { } && e.Id.IsEmpty == false)
            .DistinctUntilChanged()
            .Do(e => Staffs.Clear())
            .Select(e => Unit.Default)
            .InvokeCommand(StaffsCmd);

        // Picking an activity reloads its rooms.
        _ = this.WhenAnyValue(e => e.Activity)
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Where(e => e is { } && e.Id.IsEmpty == false)
            .DistinctUntilChanged()
            .Do(e => Rooms.Clear())
            .Select(e => Unit.Default)
            .InvokeCommand(RoomsCmd);

        _ = this.WhenAnyValue(e => e.StartOn)
            .Throttle(TimeSpan.FromMilliseconds(100), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(e =>
            {
                CheckThisDay(StartOn.DayOfWeek);

                if (!_isEvaluationsOnly && StartOn >= EndsOn)
                {
                    EndsOn = StartOn.AddDays(1);
                }
            })
            .Subscribe();

        _ = this.WhenAnyValue(e => e.EndsOn)
            .Throttle(TimeSpan.FromMilliseconds(100), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(e =>
            {
                CheckThisDay(StartOn.DayOfWeek);

                if (!_isEvaluationsOnly && StartOn >= EndsOn)
                {
                    StartOn = StartOn.AddDays(-1);
                }
            })
            .Subscribe();

        _ = this.WhenAnyValue(e => e.StartAt)
            .Throttle(TimeSpan.FromMilliseconds(100), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(e =>
            {
                if (Course is not null && StartAt >= EndsAt)
                {
                    EndsAt = StartAt + Course.SessionDuration;
                }
            })
            .Subscribe();

        _ = this.WhenAnyValue(e => e.EndsAt)
            .Throttle(TimeSpan.FromMilliseconds(100), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(e =>
            {
                if (Course is not null && StartAt >= EndsAt)
                {
                    StartAt = EndsAt - Course.SessionDuration;
                }
            })
            .Subscribe();

        // Startup loads run in order: courses first, then either the evaluation activities or the
        // regular activities, depending on the mode.
        _ = DisciplinesCmd
            .Execute()
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe();

        if (_isEvaluationsOnly)
        {
            _ = EvaluationsCmd
                .Execute()
                .SubscribeOn(RxApp.TaskpoolScheduler)
                .Subscribe();
        }
        else
        {
            _ = ActivitiesCmd
                .Execute()
                .SubscribeOn(RxApp.TaskpoolScheduler)
                .Subscribe();
        }

        // Ticks today's weekday, which sets off a combined check through the weekday pipeline; the
        // group check then runs directly, because it does not depend on the room gate that can
        // hold Check back.
        CheckThisDay(DateTime.Now.DayOfWeek);

        _ = IsGroupFree
            .Execute()
            .SubscribeOn(RxApp.TaskpoolScheduler)
            .Subscribe();
    }

    public ActivityModel Activity
    {
        get => _activity;
        set => this.RaiseAndSetIfChanged(ref _activity, value);
    }

    public CourseModel Course
    {
        get => _course;
        set => this.RaiseAndSetIfChanged(ref _course, value);
    }

    public ScheduleModel Schedule
    {
        get => _schedule;
        set => this.RaiseAndSetIfChanged(ref _schedule, value);
    }

    public StaffModel Staff
    {
        get => _staff;
        set => this.RaiseAndSetIfChanged(ref _staff, value);
    }

    public RoomModel Room
    {
        get => _room;
        set => this.RaiseAndSetIfChanged(ref _room, value);
    }

    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }

    public string AddEvaluationSubTitle
    {
        get => _addEvaluationSubTitle;
        set => this.RaiseAndSetIfChanged(ref _addEvaluationSubTitle, value);
    }

    /// <summary>
    /// Choice lists for the view; the loaders append to these instances and skip ids that are
    /// already present.
    /// </summary>
    public ObservableCollection<StaffModel> Staffs { get; set; } = [];
    public ObservableCollection<CourseModel> Courses { get; set; } = [];
    public ObservableCollection<ActivityModel> Activities { get; set; } = [];
    public ObservableCollection<RoomModel> Rooms { get; set; } = [];

    /// <summary>
    /// Each weekday setter updates _dayOfWeeks before raising the change, so the weekday pipeline,
    /// and the checks it starts, read the new list.
    /// </summary>
    public bool OnMonday
    {
        get => _onMonday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Monday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Monday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Monday);
            }

            this.RaiseAndSetIfChanged(ref _onMonday, value);
        }
    }
    public bool OnTuesday
    {
        get => _onTuesday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Tuesday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Tuesday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Tuesday);
            }

            this.RaiseAndSetIfChanged(ref _onTuesday, value);
        }
    }
    public bool OnWednesday
    {
        get => _onWednesday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Wednesday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Wednesday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Wednesday);
            }

            this.RaiseAndSetIfChanged(ref _onWednesday, value);
        }
    }
    public bool OnThursday
    {
        get => _onThursday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Thursday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Thursday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Thursday);
            }

            this.RaiseAndSetIfChanged(ref _onThursday, value);
        }
    }

    public bool OnFriday
    {
        get => _onFriday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Friday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Friday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Friday);
            }

            this.RaiseAndSetIfChanged(ref _onFriday, value);
        }
    }
    public bool OnSaturday
    {
        get => _onSaturday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Saturday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Saturday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Saturday);
            }

            this.RaiseAndSetIfChanged(ref _onSaturday, value);
        }
    }
    public bool OnSunday
    {
        get => _onSunday;
        set
        {
            if (value)
            {
                if (!_dayOfWeeks.Contains(DayOfWeek.Sunday))
                {
                    _dayOfWeeks.Add(DayOfWeek.Sunday);
                }
            }
            else
            {
                _dayOfWeeks.Remove(DayOfWeek.Sunday);
            }

            this.RaiseAndSetIfChanged(ref _onSunday, value);
        }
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
    /// Only the time of day is kept: the setter drops the date part and the getter puts the stored
    /// time on DateTime.MinValue, so 14:30 picked on any date reads back as 14:30 on that fixed
    /// date, and comparing StartAt with EndsAt compares times only.
    /// </summary>
    public DateTime StartAt
    {
        get => DateTime.MinValue.Add(_startTime);
        set => this.RaiseAndSetIfChanged(ref _startTime, value.TimeOfDay);
    }
    public DateTime EndsAt
    {
        get => DateTime.MinValue.Add(_endTime);
        set => this.RaiseAndSetIfChanged(ref _endTime, value.TimeOfDay);
    }
    /// <summary>
    /// Free checks, each returning the server's verdict as an Error value; Check combines all
    /// three.
    /// </summary>
    public ReactiveCommand<Unit, galneTra.Platform.Standard.Models.Error> IsStaffFree { get; }
    public ReactiveCommand<Unit, galneTra.Platform.Standard.Models.Error> IsGroupFree { get; }
    public ReactiveCommand<Unit, galneTra.Platform.Standard.Models.Error> IsRoomFree { get; }
    public CombinedReactiveCommand<Unit, galneTra.Platform.Standard.Models.Error> Check { get; }
    private ReactiveCommand<Unit, ScheduleModel> AddSchedule { get; }

    /// <summary>
    /// Validates the form in a fixed order and stops at the first problem, writing its message to
    /// ErrorText: no courses, no course, no activities (with a message for each mode), no activity,
    /// no weekday, a span under one minute, and then the cached server results.
    /// </summary>
    public bool CanExecute()
    {
        if (Courses.Count == 0)
        {
            ErrorText = Lang.This_group_have_no_discipline__please_register_disciplines_for_this_group;
            return false;
        }

        if (Course is null)
        {
            ErrorText = Lang.Please_select_a_course_;
            return false;
        }

        if (Activities.Count == 0)
        {
            if(_isEvaluationsOnly)
            {
                ErrorText = Lang.There_is_no_evaluation_activity_available__Please_create_one_first_;
            }
            else
            {
                ErrorText = Lang.There_is_no_activity_available__Please_create_one_first_;
            }

            return false;
        }

        if (Activity is null)
        {
            ErrorText = Lang.Please_select_an_activity_;
            return false;
        }

        if (_dayOfWeeks.Count == 0)
        {
            ErrorText = Lang.Select_at_least_one_day;
            return false;
        }

        // Validation is not read-only: a start date after the end date moves the end date up, and
        // a start time after the end time moves the end time to the start time, which then fails
        // the one-minute rule; for example 10:00 to 9:00 becomes 10:00 to 10:00, which is zero
        // minutes.
        if(StartOn > EndsOn)
        {
            EndsOn = StartOn;
        }

        if(StartAt.TimeOfDay > EndsAt.TimeOfDay)
        {
            EndsAt = StartAt;
        }

        if((_endTime - _startTime).TotalMinutes < 1)
        {
            ErrorText = Lang.The_time_selected_is_less_than_a_minute;
            return false;
        }

        // The group result always counts; the teacher and room results count only when the
        // activity requires them, and a missing selection or an empty list gets a fixed message
        // instead of the server's text.
        if (_groupState?.Failed == true)
        {
            ErrorText = _groupState.Detail ?? _groupState.Title;
            return false;
        }

        if (Activity?.IsStaffRequired == true)
        {
            if (_staffState?.Failed == true)
            {
                if (Staff is null || Staffs.Count == 0)
                {
                    ErrorText = Lang.The_activity_require_a_teacher;
                }
                else
                {
                    ErrorText = _staffState.Detail ?? _staffState.Title ?? Lang.The_activity_require_a_teacher;
                }

                return false;
            }
        }

        if (Activity?.IsRoomRequired == true)
        {
            if (_roomState?.Failed == true)
            {
                if (Room is null || Rooms.Count == 0)
                {
                    ErrorText = string.Format(Lang.CanExecute__0__require_a_room__please_create_a_room_for_this_activity_, Activity.Name);
                }
                else
                {
                    ErrorText = _roomState.Detail ?? _roomState.Title ?? Lang.The_activity_require_a_room;
                }

                return false;
            }
        }

        // Success clears any earlier message.
        ErrorText = string.Empty;
        return true;
    }

    /// <summary>
    /// Writes the selection into Schedule in place and returns the same instance. Weekdays come
    /// from the seven flags in Monday-to-Sunday order rather than from _dayOfWeeks, and in
    /// evaluation mode they are replaced by the start date's weekday alone. Missing selections
    /// become null ids, and times and dates are copied as the DateTime values the properties
    /// expose.
    /// </summary>
    public ScheduleModel GetForm()
    {
        Schedule.RRule.ByDay.Clear();

        if (_onMonday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Monday);
        }
        if (_onTuesday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Tuesday);
        }
        if (_onWednesday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Wednesday);
        }
        if (_onThursday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Thursday);
        }
        if (_onFriday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Friday);
        }
        if (_onSaturday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Saturday);
        }
        if (_onSunday)
        {
            Schedule.RRule.ByDay.Add(DayOfWeek.Sunday);
        }

        if (_isEvaluationsOnly)
        {
            Schedule.RRule.ByDay.Clear();
            Schedule.RRule.ByDay.Add(StartOn.DayOfWeek);
        }

        Schedule.DisciplineId = Course?.DisciplineId;
        Schedule.TeacherId = Staff?.Id;
        Schedule.ActivityId = Activity?.Id;
        Schedule.RoomId = Room?.Id;

        Schedule.RRule.StartAt = StartAt;
        Schedule.RRule.EndsAt = EndsAt;

        Schedule.RRule.StartOn = StartOn;
        Schedule.RRule.EndsOn = EndsOn;

        return Schedule;
    }

    /// <summary>
    /// Only ever ticks the given day and never clears the others; the setter adds the day to
    /// _dayOfWeeks and raises the flag change. The last arm throws for any value outside the seven
    /// named days.
    /// </summary>
    private void CheckThisDay(DayOfWeek dayOfWeek)
    {
        _ = dayOfWeek switch
        {
            DayOfWeek.Monday => OnMonday = true,
            DayOfWeek.Tuesday => OnTuesday = true,
            DayOfWeek.Wednesday => OnWednesday = true,
            DayOfWeek.Thursday => OnThursday = true,
            DayOfWeek.Friday => OnFriday = true,
            DayOfWeek.Saturday => OnSaturday = true,
            DayOfWeek.Sunday => OnSunday = true,
            _ => throw new ArgumentOutOfRangeException(nameof(dayOfWeek), dayOfWeek, null)
        };
    }
    /// <summary>
    /// List loaders created in the constructor; each appends new items to its collection and then
    /// settles the matching selection.
    /// </summary>
    public ReactiveCommand<Unit, StaffModel> StaffsCmd { get; }
    public ReactiveCommand<Unit, CourseModel> DisciplinesCmd { get; }
    public ReactiveCommand<Unit, ActivityModel> ActivitiesCmd { get; }
    public ReactiveCommand<Unit, ActivityModel> EvaluationsCmd { get; }
    public ReactiveCommand<Unit, RoomModel> RoomsCmd { get; }
}
