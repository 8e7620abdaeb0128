/*
 * Collects the settings for generating a group's schedule: a date range, the hours of a day,
 * weekdays, blocked times and dates, and room, teacher and class constraints. The parameterless
 * constructor gives every required member a value, so a form can be created with new and then
 * adjusted. Each preference method changes one setting and returns the same instance, so calls can
 * be chained after construction.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;

public record GenerateScheduleForm: Model, IDateRange<DateTime?>, IEquatable<GenerateScheduleForm>
{
    /// <summary>
    /// SetsRequiredMembers lets callers use this constructor without setting the required
    /// properties in an initializer, even though GroupId, StartOn and EndsOn are not assigned here.
    /// </summary>
    [SetsRequiredMembers]
    public GenerateScheduleForm()
    {
        WeekDays = [DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday];
        StartOfDay = new TimeOnly(8, 0);
        EndOfDay = new TimeOnly(18, 0);
        StartOfAfternoon = new TimeOnly(14, 0);
        StartOfEvening = new TimeOnly(18, 0);
        TimeBetweenSlots = new TimeOnly(0, 0);
        // These two blocked ranges remain when DeadTimesPreference is called, because that method
        // only appends.
        DeadTimes = [ (new TimeOnly(12, 0), new TimeOnly(14, 0)),
                      (new TimeOnly(0, 0), new TimeOnly(6, 0))];
        DeadDates = [];
        Rooms = [];
        Teachers = [];
        Classes = [];
    }

    public readonly ObservableCollection<(DateTimeOffset StartOn, DateTimeOffset EndOn)> DeadDates;

    public readonly ObservableCollection<(TimeOnly StartTime, TimeOnly EndTime)> DeadTimes;

    public required Id GroupId { get; set; }

    /// <inheritdoc />
    public required DateTime? StartOn { get; set; }

    /// <inheritdoc />
    public required DateTime? EndsOn { get; set; }

    public required TimeOnly StartOfDay { get; set; }

    public required TimeOnly EndOfDay { get; set; }

    public required TimeOnly StartOfAfternoon { get; set; }

    public required TimeOnly StartOfEvening { get; set; }

    public required TimeOnly TimeBetweenSlots { get; set; }

    public required ObservableCollection<DayOfWeek> WeekDays { get; set; }

    public required ObservableCollection<ScheduleConstraint> Rooms { get; set; }

    public required ObservableCollection<ScheduleConstraint> Teachers { get; set; }

    public required ObservableCollection<ScheduleConstraint> Classes { get; set;}

    /// <summary>
    /// A null argument keeps the current value. If both ends are set and the end falls before the
    /// start, the two are swapped: with StartOn on day 10, During(null, day 1) leaves StartOn on
    /// day 1 and EndsOn on day 10. If either end is null, the comparison is false and nothing is
    /// swapped.
    /// </summary>
    public GenerateScheduleForm During(DateTime? startOn, DateTime? endsOn)
    {
        StartOn = startOn ?? StartOn;
        EndsOn = endsOn ?? EndsOn;
        if (EndsOn < StartOn)
        {
            (startOn, endsOn) = (EndsOn, StartOn);
            (StartOn, EndsOn) = (startOn, endsOn);
        }

        return this;
    }

    public GenerateScheduleForm StartOfAfternoonPreference(TimeOnly startOfAfternoon)
    {
        StartOfAfternoon = startOfAfternoon;
        return this;
    }

    public GenerateScheduleForm StartOfEveningPreference(TimeOnly startOfEvening)
    {
        StartOfEvening = startOfEvening;
        return this;
    }

    public GenerateScheduleForm StartOfDayPreference(TimeOnly startOfDay)
    {
        StartOfDay = startOfDay;
        return this;
    }

    public GenerateScheduleForm EndOfDayPreference(TimeOnly endOfDay)
    {
        EndOfDay = endOfDay;
        return this;
    }

    public GenerateScheduleForm TimeBetweenSlotsPreference(TimeOnly timeBetweenSlots)
    {
        TimeBetweenSlots = timeBetweenSlots;
        return this;
    }

    /// <summary>
    /// Adds each pair after the existing dead times, defaults included, without checking that start
    /// precedes end or skipping duplicates.
    /// </summary>
    public GenerateScheduleForm DeadTimesPreference(params (TimeOnly StartOn, TimeOnly EndOn)[] deadSlots)
    {
        foreach (var (startOn, endOn) in deadSlots)
        {
            DeadTimes.Add((startOn, endOn));
        }

        return this;
    }

    public GenerateScheduleForm DeadDatesPreference(params (DateTimeOffset StartOn, DateTimeOffset EndOn)[] deadSlots)
    {
        foreach (var (startOn, endOn) in deadSlots)
        {
            DeadDates.Add((startOn, endOn));
        }

        return this;
    }

    /// <summary>
    /// Replaces WeekDays with a new collection holding exactly the given days, so a call with no
    /// arguments leaves no weekdays.
    /// </summary>
    public GenerateScheduleForm WeekdaysPreference(params DayOfWeek[] weekdays)
    {
        WeekDays = [.. weekdays];
        return this;
    }
}
