/*
 * Loads a week of lesson events for one owner (a class group, a staff member or a student) or a
 * generated-timetable preview, and turns them into per-day lists for display. Changes to the start
 * date, end date or owner id are throttled and then run two commands together: one sets the view
 * title and one rebuilds the day lists. Both commands read the owner id and date range straight
 * from the backing fields. The refresh also sets the UI state: busy, empty, list, or offline on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Scheduling.Schedules;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.ViewModels;
using galneTra.UI.Desktop.Extensions;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

public class ScheduleViewModel : ReactiveModelView
{
    private Id _ownerId;

    private Id _schoolId;

    /// <summary>
    /// The default range runs from the start of the current week to the last moment of its final
    /// day.
    /// </summary>
    private DateTime _startOn = DateTime.Today.StartOfWeek();

    private DateTime _endsOn = DateTime.Today.EndOfWeek().EndOfDay();

    internal ScheduleViewModel(ScheduleClient client, StudentClient students, StaffClient hrs, GroupClient groups,
        ScheduleOwner owner, GenerateScheduleForm generateScheduleForm = null)
    {
        Title = Lang.Schedule;
        ErrorText = Lang.ErrorSmile;
        TitleText = Lang.No_Schedule_Found;
        DescriptionText = Lang.You_have_no_schedule_this_week;
        ActionText = Lang.Plan_a_Schedule;

        UxState = UxState.Empty;

        // A preview form replaces the owner id and the range; a missing date becomes DateTime's
        // default, which later blocks RefreshDays from running.
        if (generateScheduleForm is not null)
        {
            _ownerId = generateScheduleForm.GroupId;
            _startOn = generateScheduleForm.StartOn.GetValueOrDefault();
            _endsOn = generateScheduleForm.EndsOn.GetValueOrDefault();
        }

        RefreshDays = ReactiveCommand.CreateFromTask(async a =>
            {
                // Clearing first means each run rebuilds the list instead of appending to the
                // previous result.
                Days.Clear();

                if (!_ownerId.IsEmpty)
                {
                    List<ScheduleEvent> events;
                    switch (owner)
                    {
                        case ScheduleOwner.Group:
                            // The two delegates copy the current StartOn and EndsOn onto the
                            // query, so only events in the selected range are requested.
                            events = await client.ByGroup(_ownerId, e => e.StartOn = StartOn, e => e.EndsOn = EndsOn).ToListAsync();
                            break;
                        case ScheduleOwner.Staff:
                            events = await client.ByStaff(_ownerId, e => e.StartOn = StartOn, e => e.EndsOn = EndsOn)
                                .ToListAsync();
                            break;
                        case ScheduleOwner.Student:
                            events = await client.ByStudent(_ownerId, e => e.StartOn = StartOn, e => e.EndsOn = EndsOn).ToListAsync();
                            break;
                        case ScheduleOwner.Generates:
                            // A preview is still gated on a non-empty owner id, which here came
                            // from the form's GroupId.
                            events =
                                await client.Preview(generateScheduleForm!).ToListAsync();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(owner), owner, null);
                    }

                    // Exactly seven days are built from StartOn's date, whatever EndsOn is; for
                    // example, a Monday start yields Monday through Sunday.
                    for (var i = 0; i < 7; i++)
                    {
                        var day = StartOn.Date.AddDays(i);

                        // Today's card is blue and every other card is grey; events are ordered by
                        // EventDate, newest first, then by StartAt.
                        var schedule = new DaySchedule
                        {
                            Name = day.DayOfWeek.Friendly(),
                            Color = day == DateTime.Today ? "Blue" : "Gainsboro",
                            ScheduleDate = day,
                            ScheduleEvents = events
                                .Where(e => e.EventDate.Date == day.Date)
                                .OrderByDescending(e => e.EventDate)
                                .ThenBy(e => e.StartAt)
                                .ToObservableCollection()
                        };

                        // Days without events are left out, so a week with no lessons leaves Days
                        // empty and the state becomes Empty.
                        if (schedule.ScheduleEvents.Any()) Days.Add(schedule);
                    }

                    UxState = Days.Any() ? UxState.List : UxState.Empty;

                    _lazyCanWrite = new Lazy<bool>(() =>
                        owner == ScheduleOwner.Group && Has<ScheduleModel>(EntityAction.Upload));
                }
            },
            this.WhenAnyValue(
                    e => e.StartOn,
                    e => e.EndsOn,
                    e => e.OwnerId)
                .Select(e =>
                {
                    // This check runs on every change to the range or owner, so the displayed
                    // state follows the current Days even before a refresh.
                    UxState = Days.Any() ? UxState.List : UxState.Empty;

                    // All three values must be non-default and the owner id must be non-empty; for
                    // instance, a preview form with no StartOn leaves the command disabled.
                    return e.Item1 != default && e.Item2 != default && e.Item3 != default && !e.Item3.IsEmpty;
                }));

        // A failed refresh shows the exception message, switches to Offline and discards the day
        // list.
        RefreshDays.ThrownExceptions.Subscribe(exception =>
        {
            ErrorText = exception.Message;
            UxState = UxState.Offline;

            Days.Clear();
        });

        RefreshDays.IsExecuting.Subscribe(e =>
        {
            // Busy is shown only while nothing is listed, so a refresh over an existing list keeps
            // that list visible.
            if (e && !Days.Any()) UxState = UxState.Busy;
        });

        // Lookup failures are logged and swallowed, leaving the previous title; a Generates owner
        // reaches the default branch, so its title stays Lang.Schedule.
        RunTitle = ReactiveCommand.CreateFromTask(async a =>
        {
            try
            {
                if (!_ownerId.IsEmpty) switch (owner)
                {
                    case ScheduleOwner.Group:
                        var group = await groups.ByIdAsync(_ownerId);

                        Title = string.Format(Lang.Schedules__0_____1_, group?.Name,
                            group?.Track?.Number);

                        break;
                    case ScheduleOwner.Staff:
                        var staff = await hrs.ByIdAsync(_ownerId);

                        Title = string.Format(Lang._0__Schedules, staff?.Account?.FullName);

                        break;
                    case ScheduleOwner.Student:
                        var student = await students.ByIdAsync(_ownerId);

                        Title = string.Format(Lang._0__Schedules, student?.Account.FullName);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(owner), owner, null);
                }
            }
            catch (Exception e)
            {
                Loggy.Log(e);
            }
        });

        // The 500 ms throttle merges rapid edits into one run, and repeated identical values are
        // dropped; the combined command runs only when both child commands can run.
        this.WhenAnyValue(
                e => e.StartOn,
                e => e.EndsOn,
                e => e.OwnerId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Where(_ => !_ownerId.IsEmpty)
            .Select(_ => Unit.Default)
            .InvokeCommand(ReactiveCommand.CreateCombined(new[] {RunTitle, RefreshDays}));
    }

    /// <summary>
    /// Holds only the days that have events, ordered from StartOn.
    /// </summary>
    public ObservableCollection<DaySchedule> Days { get; set; } = new();

    public Id SchoolId
    {
        get => _schoolId;
        set => this.RaiseAndSetIfChanged(ref _schoolId, value);
    }

    /// <summary>
    /// The commands read this field directly, so setting it is what starts a reload once the
    /// throttle delay has passed.
    /// </summary>
    public Id OwnerId
    {
        get => _ownerId;
        set => this.RaiseAndSetIfChanged(ref _ownerId, value);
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

    public ReactiveCommand<Unit, Unit> RunTitle { get; }

    public ReactiveCommand<Unit, Unit> RefreshDays { get; }
}
