/*
 * Backs a desktop form that builds a recurring schedule, or a single-day evaluation, for a group.
 * It loads courses, activities, teachers and rooms, and asks the schedule service whether the
 * group, teacher and room are free for the chosen dates, times and weekdays. Loading cascades: the
 * course list picks a course, which reloads its teachers, and the activity list picks an activity,
 * which reloads its rooms. Date, time and weekday changes run the combined Check command, and its
 * three results land in state fields that CanExecute reads along with its own field checks.
 * GetForm turns the current selection into the create form that the private AddSchedule command
 * sends, and an existing schedule Id is fetched asynchronously and copied in by Prefill.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.Shared.ViewModels;

/// <summary>
/// Clients are fetched from App.GetOrDefault inside each lambda rather than held in fields, so each
/// command resolves its client when it runs.
/// </summary>
public class AddScheduleViewModel : ReactiveModelView
{
    /// <summary>
    /// Copy of the constructor flag for CanExecute and GetForm; the constructor's own lambdas read
    /// the parameter itself.
    /// </summary>
    private readonly bool _isEvaluationsOnly;

    /// <summary>
    /// The order inside is needed: commands are created first, then the subscriptions that chain
    /// them, then the initial loads. The InvokeCommand pipelines and the ThrownExceptions merge
    /// dereference the command properties, so moving them above the command assignments would hit
    /// null.
    /// </summary>
    public AddScheduleViewModel(Id groupId, Id scheduleId, bool isEvaluationsOnly)
    {
        _isEvaluationsOnly = isEvaluationsOnly;
        // schedule is a local captured by every closure below, so once the load callback replaces
        // it, later runs of the commands and list pickers see the saved schedule's Id and related
        // ids.
        var schedule = new ScheduleModel();
        // The saved schedule arrives after the constructor; its callback fills the form then.
        if (!scheduleId.IsEmpty)
            App.Run(App.GetOrDefault<ScheduleClient>().ByIdAsync(scheduleId), result => { schedule = result; Schedule = result; Prefill(); });
        Title = R.Plan_a_Schedule;
        Schedule = schedule;
        GroupId = groupId;
        // Values that differ from the current ones raise changes through the property setters, so
        // the date, time and weekday pipelines below fire and rerun Check with the saved values.
        void Prefill()
        {
            // Leaves the form untouched when the schedule carries a default Id.
            if (schedule.Id == default) return;
            // Lists loaded before the schedule keep their pick unless they hold the saved one.
            Course = Courses.FirstOrDefault(e => e.DisciplineId == schedule.DisciplineId) ?? Course;
            Activity = Activities.FirstOrDefault(e => e.Id == schedule.ActivityId) ?? Activity;
            Room = Rooms.FirstOrDefault(e => e.Id == schedule.RoomId) ?? Room;
            Staff = Staffs.FirstOrDefault(e => e.Id == schedule.TeacherId) ?? Staff;

            StartOn = schedule.RRule.StartOn.LocalDateTime();
            EndsOn = schedule.RRule.EndsOn.LocalDateTime();

            // A null result from ToDateTime falls back to default, so the setter stores a zero
            // TimeOfDay, that is midnight.
            StartAt = schedule.RRule.StartAt.ToDateTime() ?? default;
            EndsAt = schedule.RRule.EndsAt.ToDateTime() ?? default;

            // A day absent from ByDay is switched off even if it was ticked earlier, and the
            // setters rebuild _daysOfWeek to match.
            OnMonday = schedule.RRule.ByDay.Contains(DayOfWeek.Monday);
            OnTuesday = schedule.RRule.ByDay.Contains(DayOfWeek.Tuesday);
            OnWednesday = schedule.RRule.ByDay.Contains(DayOfWeek.Wednesday);
            OnFriday = schedule.RRule.ByDay.Contains(DayOfWeek.Friday);
            OnThursday = schedule.RRule.ByDay.Contains(DayOfWeek.Thursday);
            OnSaturday = schedule.RRule.ByDay.Contains(DayOfWeek.Saturday);
            OnSunday = schedule.RRule.ByDay.Contains(DayOfWeek.Sunday);
        }

        // Runnable only when EndsOn is not before StartOn and EndsAt is strictly after StartAt;
        // for example a 09:00 to 09:00 slot disables it, and InvokeCommand then skips it.
        IsGroupFree = ReactiveCommand.CreateFromTask(async () =>
            {
                var client = App.GetOrDefault<ScheduleClient>();
                return await client.IsGroupFree(Course?.Requirement, _daysOfWeek.ToArray(), schedule.Id,
                    filter =>
                    {
                        filter.GroupId = GroupId;
                        // Only the date parts of StartOn and EndsOn go into the filter, while the
                        // times come from the raw TimeSpan fields as TimeOnly.
                        filter.StartOn = StartOn.Date;
                        filter.EndsOn = EndsOn.Date;
                        filter.StartAt = _startTime.ToTimeOnly();
                        filter.EndsAt = _endTime.ToTimeOnly();
                    });
            },
            this.WhenAnyValue(
                    e => e.StartOn,
                    e => e.EndsOn,
                    e => e.StartAt,
                    e => e.EndsAt)
                .Select(e => e.Item2 >= e.Item1 && e.Item4 > e.Item3));
        IsStaffFree = ReactiveCommand.CreateFromTask(async () =>
            {
                // The negated pattern also matches a null activity, which therefore counts as
                // needing no teacher and returns Error.Ok without a call.
                if (_activity is not { IsStaffRequired: true } || _activity.IsGraded)
                    return Error.Ok;
                // The ?. yields null when _staff is null, so "is not false" is true both for a
                // missing teacher and for the None placeholder with its empty Id.
                if (_staff?.Id.IsEmpty is not false)
                    return Error.BadRequest;
                var client = App.GetOrDefault<ScheduleClient>();
                return await client.IsStaffFree(_daysOfWeek.ToArray(), schedule.Id,
                    filter =>
                    {
                        filter.StaffId = _staff.Id;
                        filter.StartOn = StartOn.Date;
                        filter.EndsOn = EndsOn.Date;
                        filter.StartAt = _startTime.ToTimeOnly();
                        filter.EndsAt = _endTime.ToTimeOnly();
                    });
            },
            this.WhenAnyValue(
                    e => e.StartOn,
                    e => e.EndsOn,
                    e => e.StartAt,
                    e => e.EndsAt)
                .Select(e => e.Item2 >= e.Item1 && e.Item4 > e.Item3));
        // Its CanExecute stream also listens to Room, though only the four date and time items
        // decide the result.
        IsRoomFree = ReactiveCommand.CreateFromTask(async () =>
        {
            // With no room or the no-room placeholder, the check fails only when a room is required.
            if (_room?.Id.IsEmpty is not false)
                return _activity is { IsRoomRequired: true } ? Error.BadRequest : Error.Ok;
            var client = App.GetOrDefault<ScheduleClient>();
            return await client.IsRoomFree(_daysOfWeek.ToArray(), schedule.Id,
                filter =>
                {
                    filter.RoomId = Room.Id;
                    filter.StartOn = StartOn.Date;
                    filter.EndsOn = EndsOn.Date;
                    filter.StartAt = _startTime.ToTimeOnly();
                    filter.EndsAt = _endTime.ToTimeOnly();
                });
        }, this.WhenAnyValue(
                e => e.StartOn,
                e => e.EndsOn,
                e => e.StartAt,
                e => e.EndsAt,
                e => e.Room)
            .Select(e => e.Item2 >= e.Item1 && e.Item4 > e.Item3));

        // Loads the group's courses through the Of helper, which is given a query, a CanExecute
        // stream, an item lambda and a closing lambda. It is runnable only while GroupId is
        // non-empty.
        DisciplinesCmd = this.Of<CourseModel>(
            () => App.GetOrDefault<CourseClient>().Query(false, false, false, filter => { filter.GroupId = _groupId; }),
            this.WhenAnyValue(e => e.GroupId).Select(e => !e.IsEmpty),
            item =>
            {
                // Skips a course whose Id is already listed, so a repeated load adds only new
                // courses; the other loaders use the same rule.
                if (Courses.ContainsBy(e => e.Id == item.Id)) return;
                Courses.Add(item);
            },
            () =>
            {
                // The current selection is kept if it is still in the reloaded list. Otherwise the
                // saved schedule's course, else the first item, is selected, or null when the list is empty.
                if (Course is null || Courses.All(s => s.Id != Course?.Id))
                {
                    Course = null;
                    Course = Courses.FirstOrDefault(e => schedule.Id != default && e.DisciplineId == schedule.DisciplineId) ?? Courses.FirstOrDefault();
                }

                // The subtitles use the constructor's groupId rather than the GroupId property.
                // string.Format renders a null argument as empty text, so a missing group or track
                // leaves that slot blank.
                App.Run(App.GetOrDefault<GroupClient>().ByIdAsync(groupId),
                    group =>
                    {
                        SubTitle = string.Format(R.Plan_a_schedule_for__0_____1_, group?.Number, group?.Track?.Number);
                        AddEvaluationSubTitle = string.Format(R.Plan_an_evaluation_for__0_____1_, group?.Number, group?.Track?.Number);
                    });
            });

        // The CanExecute stream requires a course with a non-empty Id, which also guards the
        // Course.DisciplineId read in the query.
        StaffsCmd = this.Of<StaffModel>(
            () => App.GetOrDefault<DisciplineClient>().Staffs(Course.DisciplineId),
            this.WhenAnyValue(e => e.Course).Select(e => e is { Id.IsEmpty: false }),
            item =>
            {
                if (Staffs.ContainsBy(e => e.Id == item.Id)) return;
                Staffs.Add(item);
            },
            () =>
            {
                if (Staff is null || Staffs.All(s => s.Id != Staff?.Id))
                {
                    // The None placeholder is appended after the real teachers, so the
                    // FirstOrDefault fallback still prefers a real one. For example, with two
                    // teachers loaded the first teacher is picked, and with none the placeholder
                    // is. It is added only when an activity is selected and does not require a
                    // teacher.
                    if (Activity is { IsStaffRequired: false })
                        Staffs.Add(new StaffModel { Id = Id.Empty, Account = new() { FirstName = Lang.None } });
                    Staff = null;
                    Staff = Staffs.FirstOrDefault(e => schedule.Id != default && e.Id == schedule.TeacherId) ?? Staffs.FirstOrDefault();
                }
            });
        // Loads the school's activities filtered by the workspace SchoolId; with a null CanExecute
        // it is always runnable. It and EvaluationsCmd differ only in which boolean passed to All
        // is set, both feed Activities with the same picking rule, and the constructor starts just
        // one of them, chosen by isEvaluationsOnly.
        ActivitiesCmd = this.Of<ActivityModel>(
            () => App.GetOrDefault<ActivityClient>().All(
                false, true, false, false, false, false,
                e => e.SchoolId = App.Settings.Workspace.SchoolId),
            null,
            item =>
            {
                if (Activities.ContainsBy(e => e.Id == item.Id)) return;
                Activities.Add(item);
            },
            () =>
            {
                if (Activity is null || Activities.All(s => s.Id != Activity?.Id))
                {
                    Activity = null;
                    Activity = Activities.FirstOrDefault(e => schedule.Id != default && e.Id == schedule.ActivityId) ?? Activities.FirstOrDefault();
                }
            });
        EvaluationsCmd = this.Of<ActivityModel>(
            () => App.GetOrDefault<ActivityClient>().All(
                false, false, true, false, false, false,
                e => e.SchoolId = App.Settings.Workspace.SchoolId),
            null,
            item =>
            {
                if (Activities.ContainsBy(e => e.Id == item.Id)) return;
                Activities.Add(item);
            },
            () =>
            {
                if (Activity is null || Activities.All(s => s.Id != Activity?.Id))
                {
                    Activity = null;
                    Activity = Activities.FirstOrDefault(e => schedule.Id != default && e.Id == schedule.ActivityId) ?? Activities.FirstOrDefault();
                }
            });
        // Runnable once Activity has a non-empty Id, so the null-conditional _activity?.Id is
        // reached only with a real activity through CanExecute.
        RoomsCmd = this.Of<RoomModel>(
            () => App.GetOrDefault<ActivityClient>().Rooms(_activity?.Id),
            this.WhenAnyValue(e => e.Activity).Select(e => e is { Id.IsEmpty: false }),
            item =>
            {
                if (Rooms.ContainsBy(e => e.Id == item.Id)) return;
                Rooms.Add(item);
            },
            () =>
            {
                if (Room is null || Rooms.All(s => s.Id != Room?.Id))
                {
                    // Same placeholder rule as staff. A room with an empty Id stands for "no room"
                    // and is skipped by IsRoomFree and filtered out by the Room pipeline.
                    if (Activity is { IsRoomRequired: false })
                        Rooms.Add(new RoomModel { Name = R.No_room, Id = Id.Empty });
                    Room = null;
                    Room = Rooms.FirstOrDefault(e => schedule.Id != default && e.Id == schedule.RoomId) ?? Rooms.FirstOrDefault();
                }
            });

        // GetForm runs at execution time, so the form reflects the values current then; the
        // command is built with no CanExecute stream.
        AddSchedule = ReactiveCommand.CreateFromTask<ScheduleModel>(() =>
            App.GetOrDefault<ScheduleClient>().AddAsync(GetForm()));
        // As a CombinedReactiveCommand it can execute only when all three children can, so it
        // inherits their date and time rule.
        Check = ReactiveCommand.CreateCombined(new[] { IsGroupFree, IsStaffFree, IsRoomFree });

        Check.SubscribeOn(RxSchedulers.TaskpoolScheduler).Subscribe();
        // Funnels the ThrownExceptions of the view model and all ten commands into one handler
        // that switches UxState to Error, shows the message and logs it. With a subscriber
        // present, ReactiveUI does not pass these failures to its default exception handler.
        Observable.Merge(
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
                RoomsCmd.ThrownExceptions)
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(exception =>
            {
                UxState = UxState.Error;
                ErrorText = exception.Message;
                WpfLogger.Log(exception);
            });
        // Each command's latest Error is kept for CanExecute; until a command has run, its field
        // holds the value set at its declaration.
        IsGroupFree.SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(state => { _groupState = state; });
        IsStaffFree.SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(state => { _staffState = state; });
        IsRoomFree.SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(state => { _roomState = state; });
        // Only the start of a run is acted on: true sets Working and false is ignored here.
        Check.IsExecuting
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .Subscribe(isExecuting =>
            {
                if (isExecuting)
                    UxState = UxState.Working;
            });

        #region Startup Day

        // Any date or time change reruns Check. In evaluation mode it first pins EndsOn to StartOn
        // and reduces _daysOfWeek to the start day's weekday, overriding the ticked flags. The
        // EndsOn write re-emits the tuple once and then settles, because the second write changes
        // nothing. InvokeCommand fires Check only while it can execute.
        ReactiveCommandMixins.InvokeCommand(
            this.WhenAnyValue(
                    e => e.StartOn,
                    e => e.EndsOn,
                    e => e.StartAt,
                    e => e.EndsAt)
                .SubscribeOn(RxSchedulers.TaskpoolScheduler)
                .DistinctUntilChanged()
                .Do(a =>
                {
                    if (isEvaluationsOnly)
                    {
                        EndsOn = StartOn;
                        _daysOfWeek.Clear();
                        _daysOfWeek.Add(StartOn.Date.DayOfWeek);
                    }
                })
                .Select(_ => Unit.Default),
            Check);
        // Ticking or unticking any weekday reruns Check with the new day set.
        ReactiveCommandMixins.InvokeCommand(this.WhenAnyValue(
                    e => e.OnMonday, e => e.OnTuesday, e => e.OnWednesday, e => e.OnThursday, e => e.OnFriday,
                    e => e.OnSaturday, e => e.OnSunday)
                .SubscribeOn(RxSchedulers.TaskpoolScheduler)
                .DistinctUntilChanged()
                .Select(_ => Unit.Default),
            Check);
        // A real teacher pick reruns only the teacher check, and only while the end time is after
        // the start time; null and the None placeholder are filtered out.
        ReactiveCommandMixins.InvokeCommand(
            this.WhenAnyValue(e => e.Staff)
                .SubscribeOn(RxSchedulers.TaskpoolScheduler)
                .Where(e => e is { Id.IsEmpty: false } && _endTime > _startTime)
                .DistinctUntilChanged()
                .Select(_ => Unit.Default),
            IsStaffFree);
        // A real room pick reruns only the room check. There is no time filter here; IsRoomFree's
        // own CanExecute decides through InvokeCommand.
        ReactiveCommandMixins.InvokeCommand(
            this.WhenAnyValue(e => e.Room)
                .Where(e => e is { Id.IsEmpty: false })
                .DistinctUntilChanged()
                .Select(_ => Unit.Default),
            IsRoomFree);
        // A real course reloads its teachers in place of the previous course's.
        ReactiveCommandMixins.InvokeCommand(
            this.WhenAnyValue(e => e.Course)
                .SubscribeOn(RxSchedulers.TaskpoolScheduler)
                .Where(e => e is { Id.IsEmpty: false })
                .DistinctUntilChanged()
                .Do(_ => Staffs.Clear())
                .Select(_ => Unit.Default),
            StaffsCmd);
        // A real activity reloads its rooms in place of the previous activity's.
        ReactiveCommandMixins.InvokeCommand(
            this.WhenAnyValue(e => e.Activity)
                .SubscribeOn(RxSchedulers.TaskpoolScheduler)
                .Where(e => e is { Id.IsEmpty: false })
                .DistinctUntilChanged()
                .Do(_ => Rooms.Clear())
                .Select(_ => Unit.Default),
            RoomsCmd);

        // The lambda adds the start date's weekday and pushes the end date one day past a start
        // that reaches it. For example, StartOn 12th and EndsOn 12th give EndsOn 13th. An
        // evaluation keeps its single day, so neither date rule moves it.
        this.WhenAnyValue(e => e.StartOn).Throttle(TimeSpan.FromMilliseconds(100), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(a =>
            {
                // Throttle waits for 100 ms without changes on the main thread scheduler, so a
                // burst of edits is handled once with the last value. CheckThisDay only ticks and
                // never unticks, so moving the start date adds its weekday while earlier ticks
                // stay.
                CheckThisDay(StartOn.DayOfWeek);
                if (!isEvaluationsOnly && StartOn >= EndsOn)
                    EndsOn = StartOn.AddDays(1);
            }).Subscribe();
        this.WhenAnyValue(e => e.EndsOn).Throttle(TimeSpan.FromMilliseconds(100), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(a =>
            {
                // Ticks the start day's weekday, not the end day's. The end-date rule moves
                // StartOn back one day, which then triggers the start rule. For example, StartOn
                // 12th and a new EndsOn of 10th move StartOn to 11th, and the start rule then sets
                // EndsOn to 12th.
                CheckThisDay(StartOn.DayOfWeek);
                if (!isEvaluationsOnly && StartOn >= EndsOn)
                    StartOn = StartOn.AddDays(-1);
            }).Subscribe();
        // When the start time reaches the end, the lambda sets the end to start plus the course's
        // session duration. For example, a 09:00 start, 08:00 end and 1:30 duration give an end of
        // 10:30. Nothing moves while no course is selected.
        this.WhenAnyValue(e => e.StartAt).Throttle(TimeSpan.FromMilliseconds(100), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(a =>
            {
                if (Course is not null && StartAt >= EndsAt)
                    EndsAt = StartAt + Course.SessionDuration;
            }).Subscribe();
        this.WhenAnyValue(e => e.EndsAt).Throttle(TimeSpan.FromMilliseconds(100), RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Do(a =>
            {
                // Pulls the start back by one session instead. For example, a 10:00 start, a new
                // 09:00 end and a 1:30 duration give a start of 07:30.
                if (Course is not null && StartAt >= EndsAt)
                    StartAt = EndsAt - Course.SessionDuration;
            }).Subscribe();

        #endregion

        // Initial loads: the course list, then activities or evaluations depending on the mode.
        // Teachers and rooms follow through the Course and Activity pipelines above.
        DisciplinesCmd.Execute().SubscribeOn(RxSchedulers.TaskpoolScheduler).Subscribe();
        if (isEvaluationsOnly)
            EvaluationsCmd.Execute().SubscribeOn(RxSchedulers.TaskpoolScheduler).Subscribe();
        else
            ActivitiesCmd.Execute().SubscribeOn(RxSchedulers.TaskpoolScheduler).Subscribe();

        // Ticks today's weekday so a new form starts with one day selected.
        CheckThisDay(DateTime.Now.DayOfWeek);

        // The group check is started directly here, while the teacher and room checks wait for a
        // real pick.
        IsGroupFree.Execute().SubscribeOn(RxSchedulers.TaskpoolScheduler).Subscribe();
    }

    /// <summary>
    /// Localized captions taken from R at construction; only EvaluationDate can be reassigned.
    /// </summary>
    public string AddEvaluationTitle { get; } = R.Plan_an_Evaluation;
    /// <summary>
    /// Starts as the evaluation title and is replaced with the group-specific text once the group
    /// lookup returns.
    /// </summary>
    private string _addEvaluationSubTitle = R.Plan_an_Evaluation;
    public string EvaluationDate { get; set; } = R.Evaluation_date;
    public string CourseName { get; } = R.Course;
    public string TeacherName { get; } = R.Teacher;
    public string ActivityName { get; } = R.Activity;
    public string RoomName { get; } = R.Room;
    public string StartTimeName { get; } = R.Start_Time;
    public string EndTimeName { get; } = R.End_Time;
    public string StartOnName { get; } = R.Start_Date;
    public string EndsOnName { get; } = R.End_Date;
    public string Mon { get; } = R.Mon;
    public string Tue { get; } = R.Tue;
    public string Wed { get; } = R.Wed;
    public string Thu { get; } = R.Thu;
    public string Fri { get; } = R.Fri;
    public string Sat { get; } = R.Sat;
    public string Sun { get; } = R.Sun;
    public string RepeatEveryMonday { get; } = R.Repeat_Every_Monday;
    public string RepeatEveryTuesday { get; } = R.Repeat_Every_Tuesday;
    public string RepeatEveryWednesday { get; } = R.Repeat_Every_Wednesday;
    public string RepeatEveryThursday { get; } = R.Repeat_Every_Thursday;
    public string RepeatEveryFriday { get; } = R.Repeat_Every_Friday;
    public string RepeatEverySaturday { get; } = R.Repeat_Every_Saturday;
    public string RepeatEverySunday { get; } = R.Repeat_Every_Sunday;

    /// <summary>
    /// Filled by the load commands. Activities is shared by both activity commands, and Staffs and
    /// Rooms are emptied before each reload.
    /// </summary>
    public ObservableCollection<StaffModel> Staffs { get; set; } = [];
    public ObservableCollection<CourseModel> Courses { get; set; } = [];
    public ObservableCollection<ActivityModel> Activities { get; set; } = [];
    public ObservableCollection<RoomModel> Rooms { get; set; } = [];

    /// <summary>
    /// Latest result of each availability command, read by CanExecute; all three start as the same
    /// Error value until their commands report.
    /// </summary>
    private Error _groupState = new(R.ErrorSmile, string.Empty);
    private Error _staffState = new(R.ErrorSmile, string.Empty);
    private Error _roomState = new(R.ErrorSmile, string.Empty);

    /// <summary>
    /// Selections start as new models rather than null, but code below still tests for null because
    /// the list pickers assign null before choosing.
    /// </summary>
    private ActivityModel _activity = new();
    private Id _groupId = Id.Empty;
    private StaffModel _staff = new();
    private CourseModel _course = new();
    private RoomModel _room = new();

    /// <summary>
    /// The form opens on an 08:00 to 10:00 slot, stored as time of day only.
    /// </summary>
    private TimeSpan _startTime = TimeSpan.FromHours(8);
    private TimeSpan _endTime = TimeSpan.FromHours(10);
    /// <summary>
    /// Both dates start at the current moment with the time of day included. The date comparisons
    /// in the pipelines see that time, and the filters strip it with .Date.
    /// </summary>
    private DateTime _startOn = DateTime.Now;
    private DateTime _endsOn = DateTime.Now;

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

    /// <summary>
    /// Holds the loaded schedule or the one created in the constructor; the commands read the
    /// captured local rather than this property.
    /// </summary>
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

    public bool OnMonday
    {
        get => _onMonday;
        set
        {
            // The flag is mirrored into _daysOfWeek before the change is raised. The availability
            // checks and CanExecute read that list rather than the flags.
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Monday)) _daysOfWeek.Add(DayOfWeek.Monday); }
            else _daysOfWeek.Remove(DayOfWeek.Monday);
            this.RaiseAndSetIfChanged(ref _onMonday, value);
        }
    }

    public bool OnTuesday
    {
        get => _onTuesday;
        set
        {
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Tuesday)) _daysOfWeek.Add(DayOfWeek.Tuesday); }
            else _daysOfWeek.Remove(DayOfWeek.Tuesday);
            this.RaiseAndSetIfChanged(ref _onTuesday, value);
        }
    }

    public bool OnWednesday
    {
        get => _onWednesday;
        set
        {
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Wednesday)) _daysOfWeek.Add(DayOfWeek.Wednesday); }
            else _daysOfWeek.Remove(DayOfWeek.Wednesday);
            this.RaiseAndSetIfChanged(ref _onWednesday, value);
        }
    }

    public bool OnThursday
    {
        get => _onThursday;
        set
        {
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Thursday)) _daysOfWeek.Add(DayOfWeek.Thursday); }
            else _daysOfWeek.Remove(DayOfWeek.Thursday);
            this.RaiseAndSetIfChanged(ref _onThursday, value);
        }
    }

    public bool OnFriday
    {
        get => _onFriday;
        set
        {
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Friday)) _daysOfWeek.Add(DayOfWeek.Friday); }
            else _daysOfWeek.Remove(DayOfWeek.Friday);
            this.RaiseAndSetIfChanged(ref _onFriday, value);
        }
    }

    public bool OnSaturday
    {
        get => _onSaturday;
        set
        {
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Saturday)) _daysOfWeek.Add(DayOfWeek.Saturday); }
            else _daysOfWeek.Remove(DayOfWeek.Saturday);
            this.RaiseAndSetIfChanged(ref _onSaturday, value);
        }
    }

    public bool OnSunday
    {
        get => _onSunday;
        set
        {
            if (value) { if (!_daysOfWeek.Contains(DayOfWeek.Sunday)) _daysOfWeek.Add(DayOfWeek.Sunday); }
            else _daysOfWeek.Remove(DayOfWeek.Sunday);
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
    /// Exposes the time of day as a DateTime on DateTime.MinValue's date, and the setter keeps only
    /// TimeOfDay. For example, setting any date at 14:15 stores 14:15, so comparing StartAt with
    /// EndsAt compares times alone.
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
    /// Weekday set sent to the availability checks and tested by CanExecute. The day setters keep
    /// it free of duplicates, and evaluation mode overwrites it with one day.
    /// </summary>
    private readonly ObservableCollection<DayOfWeek> _daysOfWeek = [];
    /// <summary>
    /// Assigned in the constructor before the constructor returns.
    /// </summary>
    private ScheduleModel _schedule = null!;
    private bool _onMonday;
    private bool _onTuesday;
    private bool _onWednesday;
    private bool _onThursday;
    private bool _onFriday;
    private bool _onSaturday;
    private bool _onSunday;

    /// <summary>
    /// Validates the form in a fixed order and stops at the first problem, putting its message in
    /// ErrorText; on success ErrorText is cleared. It also corrects EndsOn and EndsAt along the
    /// way, so a call can change the form.
    /// </summary>
    public bool CanExecute()
    {
        // A missing group only sets TitleText and does not stop validation.
        if (_groupId.IsEmpty)
            TitleText = R.No_group_selected;
        if (Courses.Count == 0)
        {
            ErrorText = R.This_group_have_no_discipline__please_register_disciplines_for_this_group;
            return false;
        }

        if (Course == null)
        {
            ErrorText = R.Please_select_a_course_;
            return false;
        }

        if (Activities.Count == 0)
        {
            if (_isEvaluationsOnly)
                ErrorText = R.There_is_no_evaluation_activity_available__Please_create_one_first_;
            else
                ErrorText = R.There_is_no_activity_available__Please_create_one_first_;
            return false;
        }

        if (Activity == null)
        {
            ErrorText = R.Please_select_an_activity_;
            return false;
        }

        if (_daysOfWeek.Count == 0)
        {
            ErrorText = R.Select_at_least_one_day;
            return false;
        }

        // Collects the dates EachDay yields from StartOn to EndsOn whose weekday is ticked. For
        // example, a Monday to Wednesday span with only Friday ticked gives none, so the schedule
        // has no occurrence.
        var picked = StartOn.Date.EachDay(EndsOn.Date).Where(d => _daysOfWeek.Contains(d.DayOfWeek)).ToList();
        if (picked.Count == 0)
        {
            ErrorText = R.The_schedule_does_not_have_any_occurrence;
            return false;
        }

        // These corrections run after the occurrence test. For the times, 10:00 to 09:00 becomes
        // 10:00 to 10:00, which the next test then rejects as under a minute.
        if (StartOn > EndsOn)
            EndsOn = StartOn;
        if (StartAt.TimeOfDay > EndsAt.TimeOfDay)
            EndsAt = StartAt;
        if ((_endTime - _startTime).TotalMinutes < 1)
        {
            ErrorText = R.The_time_selected_is_less_than_a_minute;
            return false;
        }

        // Availability results are consulted in the order group, teacher, room, and a result's
        // Detail is preferred over its Title.
        if (_groupState?.Failed == true)
        {
            ErrorText = _groupState.Detail ?? _groupState.Title;
            return false;
        }

        // The teacher result counts only when the activity requires a teacher; with no teacher or
        // an empty list the generic message replaces the service's text.
        if (Activity?.IsStaffRequired == true)
            if (_staffState?.Failed == true)
            {
                if (Staff == null || Staffs.Count == 0)
                    ErrorText = R.The_activity_require_a_teacher;
                else
                    ErrorText = _staffState.Detail ?? _staffState.Title ?? R.The_activity_require_a_teacher;
                return false;
            }

        // The room result counts only for room-required activities, and the message names the
        // activity when there is no room to pick.
        if (Activity?.IsRoomRequired == true)
            if (_roomState?.Failed == true)
            {
                if (Room == null || Rooms.Count == 0)
                {
                    ErrorText = string.Format(R.CanExecute__0__require_a_room__please_create_a_room_for_this_activity_, Activity.Name);
                }
                else
                {
                    ErrorText = _roomState.Detail ?? _roomState.Title ?? R.The_activity_require_a_room;
                }
                return false;
            }
        ErrorText = string.Empty;
        return true;
    }

    /// <summary>
    /// Builds the create form from the current state with no validation of its own. Ids are null
    /// when nothing is selected, and the None and No room placeholders send Id.Empty.
    /// </summary>
    public ScheduleCreateForm GetForm()
    {
        ScheduleCreateForm schedule = new()
        {
            RRule = new(),
        };
        if (_onMonday) schedule.RRule.ByDay.Add(DayOfWeek.Monday);
        if (_onTuesday) schedule.RRule.ByDay.Add(DayOfWeek.Tuesday);
        if (_onWednesday) schedule.RRule.ByDay.Add(DayOfWeek.Wednesday);
        if (_onThursday) schedule.RRule.ByDay.Add(DayOfWeek.Thursday);
        if (_onFriday) schedule.RRule.ByDay.Add(DayOfWeek.Friday);
        if (_onSaturday) schedule.RRule.ByDay.Add(DayOfWeek.Saturday);
        if (_onSunday) schedule.RRule.ByDay.Add(DayOfWeek.Sunday);
        // In evaluation mode the start date's weekday is added on top of any ticked flags.
        if (_isEvaluationsOnly) schedule.RRule.ByDay.Add(StartOn.DayOfWeek);
        
        schedule.DisciplineId = Course?.DisciplineId;
        schedule.TeacherId = Staff?.Id;
        schedule.ActivityId = Activity?.Id;
        schedule.RoomId = Room?.Id;

        // Times go out as DateTime values on DateTime.MinValue's date, and dates keep their time
        // of day.
        schedule.RRule.StartAt = StartAt;
        schedule.RRule.EndsAt = EndsAt;

        schedule.RRule.StartOn = StartOn;
        schedule.RRule.EndsOn = EndsOn;
        
        return schedule;
    }

    /// <summary>
    /// Ticks the flag for the given weekday and never clears one; the default branch throws only
    /// for a value outside the seven DayOfWeek members.
    /// </summary>
    private void CheckThisDay(DayOfWeek dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case DayOfWeek.Monday:
                OnMonday = true;
                break;
            case DayOfWeek.Tuesday:
                OnTuesday = true;
                break;
            case DayOfWeek.Wednesday:
                OnWednesday = true;
                break;
            case DayOfWeek.Thursday:
                OnThursday = true;
                break;
            case DayOfWeek.Friday:
                OnFriday = true;
                break;
            case DayOfWeek.Saturday:
                OnSaturday = true;
                break;
            case DayOfWeek.Sunday:
                OnSunday = true;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(dayOfWeek), dayOfWeek, null);
        }
    }

    /// <summary>
    /// Each availability command returns an Error whose Failed flag CanExecute inspects through the
    /// state fields.
    /// </summary>
    public ReactiveCommand<System.Reactive.Unit, Error> IsStaffFree { get; }
    public ReactiveCommand<System.Reactive.Unit, Error> IsGroupFree { get; }
    public ReactiveCommand<System.Reactive.Unit, Error> IsRoomFree { get; }
    public CombinedReactiveCommand<System.Reactive.Unit, Error> Check { get; }
    private ReactiveCommand<Unit, ScheduleModel> AddSchedule { get; }
    public ReactiveCommand<Unit, StaffModel> StaffsCmd { get; }
    public ReactiveCommand<Unit, CourseModel> DisciplinesCmd { get; }
    public ReactiveCommand<Unit, ActivityModel> ActivitiesCmd { get; }
    public ReactiveCommand<Unit, ActivityModel> EvaluationsCmd { get; }
    public ReactiveCommand<Unit, RoomModel> RoomsCmd { get; }
}
