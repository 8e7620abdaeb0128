/*
 * Holds the inputs for generating a timetable for one group: a nullable date range, daily time
 * boundaries, allowed weekdays, blocked time ranges and date ranges, and weighted room, teacher
 * and class constraints. Defaults give a Monday-to-Friday day from 08:00 to 18:00, with
 * 12:00–14:00 and 00:00–06:00 blocked. During and the fluent ...Preference methods change this
 * same instance and return it, so calls chain in any order; only During reorders values. The
 * hand-written ToString, PrintMembers, GetHashCode, Equals and copy constructor list every field
 * explicitly, so all of them are printed, compared and copied.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;

public record GenerateScheduleForm : Model, IDateRange<DateTime?>
{
    public Id GroupId { get; set; }
    public DateTime? StartOn { get; set; }
    public DateTime? EndsOn { get; set; }
    public TimeOnly StartOfDay { get; set; } = new TimeOnly(8, 0);
    public TimeOnly EndOfDay { get; set; } = new TimeOnly(18, 0);
    public TimeOnly StartOfAfternoon { get; set; } = new TimeOnly(14, 0);
    public TimeOnly StartOfEvening { get; set; } = new TimeOnly(18, 0);
    /// <summary>
    /// A zero TimeOnly is the default gap, so slots may follow one another directly.
    /// </summary>
    public TimeOnly TimeBetweenSlots { get; set; } = new TimeOnly(0, 0, 0, 0);
    public ObservableCollection<DayOfWeek> WeekDays { get; set; } = new()
    {
        DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday
    };
    /// <summary>
    /// This is a public field, not a property, and it starts with two blocked ranges;
    /// DeadTimesPreference appends to it, so these defaults stay unless the collection is cleared
    /// or replaced.
    /// </summary>
    public ObservableCollection<(TimeOnly From, TimeOnly To)> DeadTimes = new()
    {
        (new TimeOnly(12, 0), new TimeOnly(14, 0)),
        (new TimeOnly(0, 0), new TimeOnly(6, 0))
    };
    /// <summary>
    /// Also a public field; it starts empty and is filled by DeadDatesPreference.
    /// </summary>
    public ObservableCollection<(DateTimeOffset From, DateTimeOffset To)> DeadDates = new();


    /// <summary>
    /// Rooms, Teachers and Classes start empty and have no fluent helper, so callers fill them
    /// directly.
    /// </summary>
    public ObservableCollection<ScheduleConstraint> Rooms
    {
        get;
        set;
    } = new();
    public ObservableCollection<ScheduleConstraint> Teachers
    {
        get;
        set;
    } = new();
    public ObservableCollection<ScheduleConstraint> Classes
    {
        get;
        set;
    } = new();

    /// <summary>
    /// A null argument keeps the current bound, so During(null, end) moves only EndsOn. If the
    /// result is reversed the bounds are swapped: StartOn on day 10 and EndsOn on day 1 become
    /// StartOn day 1 and EndsOn day 10. When either bound is still null, the lifted comparison is
    /// false and nothing is swapped.
    /// </summary>
    public GenerateScheduleForm During(DateTime? startOn, DateTime? endsOn)
    {
        StartOn = startOn ?? StartOn;
        EndsOn = endsOn ?? EndsOn;
        if (EndsOn < StartOn)
        {
            (EndsOn, StartOn) = (StartOn, EndsOn);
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
    /// Appends each pair after the existing entries, including the two defaults, and stores it as
    /// given, with no check that From precedes To or that ranges do not overlap; a call with no
    /// pairs changes nothing.
    /// </summary>
    public GenerateScheduleForm DeadTimesPreference(params (TimeOnly From, TimeOnly To)[] deadSlots)
    {
        foreach ((var from, var to) in deadSlots)
        {
            DeadTimes.Add((from, to));
        }
        return this;
    }

    /// <summary>
    /// Appends date ranges the same way, unchecked and after any earlier entries.
    /// </summary>
    public GenerateScheduleForm DeadDatesPreference(params (DateTimeOffset From, DateTimeOffset To)[] deadSlots)
    {
        foreach ((var from, var to) in deadSlots)
        {
            DeadDates.Add((from, to));
        }
        return this;
    }

    /// <summary>
    /// Replaces the collection with a new instance rather than editing it, so handlers attached to
    /// the old WeekDays collection no longer see changes; passing no days leaves an empty set, and
    /// duplicates are kept.
    /// </summary>
    public GenerateScheduleForm WeekdaysPreference(params DayOfWeek[] weekdays)
    {
        WeekDays = new ObservableCollection<DayOfWeek>(weekdays);
        return this;
    }

    public override string ToString()
    {
        var builder = new StringBuilder("GenerateScheduleForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// Writes each field as "Name = value" after whatever the base printed. Collections are
    /// appended through their own ToString, which for ObservableCollection gives the type name, not
    /// the items. It always returns true, so ToString adds the space before the closing brace.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("GroupId = ");
        builder.Append(GroupId.ToString());
        builder.Append(", StartOn = ");
        builder.Append(StartOn.ToString());
        builder.Append(", EndsOn = ");
        builder.Append(EndsOn.ToString());
        builder.Append(", StartOfDay = ");
        builder.Append(StartOfDay.ToString());
        builder.Append(", EndOfDay = ");
        builder.Append(EndOfDay.ToString());
        builder.Append(", StartOfAfternoon = ");
        builder.Append(StartOfAfternoon.ToString());
        builder.Append(", StartOfEvening = ");
        builder.Append(StartOfEvening.ToString());
        builder.Append(", TimeBetweenSlots = ");
        builder.Append(TimeBetweenSlots.ToString());
        builder.Append(", WeekDays = ");
        builder.Append(WeekDays);
        builder.Append(", DeadTimes = ");
        builder.Append(DeadTimes);
        builder.Append(", DeadDates = ");
        builder.Append(DeadDates);
        builder.Append(", Rooms = ");
        builder.Append(Rooms);
        builder.Append(", Teachers = ");
        builder.Append(Teachers);
        builder.Append(", Classes = ");
        builder.Append(Classes);
        return true;
    }
    /// <summary>
    /// Folds each field into the running hash by multiply-and-add, in the same order Equals
    /// compares them; the int arithmetic wraps on overflow. Collections contribute their reference
    /// hash, not their contents.
    /// </summary>
    public override int GetHashCode()
    {
        var hashCode = base.GetHashCode();
        hashCode = hashCode * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(GroupId);
        hashCode = hashCode * -1521134295 + EqualityComparer<DateTime?>.Default.GetHashCode(StartOn);
        hashCode = hashCode * -1521134295 + EqualityComparer<DateTime?>.Default.GetHashCode(EndsOn);
        hashCode = hashCode * -1521134295 + EqualityComparer<TimeOnly>.Default.GetHashCode(StartOfDay);
        hashCode = hashCode * -1521134295 + EqualityComparer<TimeOnly>.Default.GetHashCode(EndOfDay);
        hashCode = hashCode * -1521134295 + EqualityComparer<TimeOnly>.Default.GetHashCode(StartOfAfternoon);
        hashCode = hashCode * -1521134295 + EqualityComparer<TimeOnly>.Default.GetHashCode(StartOfEvening);
        hashCode = hashCode * -1521134295 + EqualityComparer<TimeOnly>.Default.GetHashCode(TimeBetweenSlots);
        hashCode = hashCode * -1521134295 + EqualityComparer<ObservableCollection<DayOfWeek>>.Default.GetHashCode(WeekDays);
        hashCode = hashCode * -1521134295 + EqualityComparer<ObservableCollection<(TimeOnly From, TimeOnly To)>>.Default.GetHashCode(DeadTimes);
        hashCode = hashCode * -1521134295 + EqualityComparer<ObservableCollection<(DateTimeOffset From, DateTimeOffset To)>>.Default.GetHashCode(DeadDates);
        hashCode = hashCode * -1521134295 + EqualityComparer<ObservableCollection<ScheduleConstraint>>.Default.GetHashCode(Rooms);
        hashCode = hashCode * -1521134295 + EqualityComparer<ObservableCollection<ScheduleConstraint>>.Default.GetHashCode(Teachers);
        hashCode = hashCode * -1521134295 + EqualityComparer<ObservableCollection<ScheduleConstraint>>.Default.GetHashCode(Classes);
        return hashCode;
    }
    /// <summary>
    /// Collections are compared by reference through the default comparer, so two forms holding the
    /// same items in different collection instances are unequal, while a copy made by the copy
    /// constructor shares them and compares equal.
    /// </summary>
    public virtual bool Equals(GenerateScheduleForm? other)
    {
        return (object)this == other || base.Equals(other) && EqualityComparer<Id>.Default.Equals(GroupId, other.GroupId) && EqualityComparer<DateTime?>.Default.Equals(StartOn, other.StartOn) && EqualityComparer<DateTime?>.Default.Equals(EndsOn, other.EndsOn) && EqualityComparer<TimeOnly>.Default.Equals(StartOfDay, other.StartOfDay) && EqualityComparer<TimeOnly>.Default.Equals(EndOfDay, other.EndOfDay) && EqualityComparer<TimeOnly>.Default.Equals(StartOfAfternoon, other.StartOfAfternoon) && EqualityComparer<TimeOnly>.Default.Equals(StartOfEvening, other.StartOfEvening) && EqualityComparer<TimeOnly>.Default.Equals(TimeBetweenSlots, other.TimeBetweenSlots) && EqualityComparer<ObservableCollection<DayOfWeek>>.Default.Equals(WeekDays, other.WeekDays) && EqualityComparer<ObservableCollection<(TimeOnly From, TimeOnly To)>>.Default.Equals(DeadTimes, other.DeadTimes) && EqualityComparer<ObservableCollection<(DateTimeOffset From, DateTimeOffset To)>>.Default.Equals(DeadDates, other.DeadDates) && EqualityComparer<ObservableCollection<ScheduleConstraint>>.Default.Equals(Rooms, other.Rooms) && EqualityComparer<ObservableCollection<ScheduleConstraint>>.Default.Equals(Teachers, other.Teachers) && EqualityComparer<ObservableCollection<ScheduleConstraint>>.Default.Equals(Classes, other.Classes);
    }
    /// <summary>
    /// Fields are copied one by one and collections are shared, not cloned, so adding a dead time
    /// to a copy made with a with-expression also changes the original.
    /// </summary>
    protected GenerateScheduleForm(GenerateScheduleForm original)
      : base(original)
    {
        GroupId = original.GroupId;
        StartOn = original.StartOn;
        EndsOn = original.EndsOn;
        StartOfDay = original.StartOfDay;
        EndOfDay = original.EndOfDay;
        StartOfAfternoon = original.StartOfAfternoon;
        StartOfEvening = original.StartOfEvening;
        TimeBetweenSlots = original.TimeBetweenSlots;
        WeekDays = original.WeekDays;
        DeadTimes = original.DeadTimes;
        DeadDates = original.DeadDates;
        Rooms = original.Rooms;
        Teachers = original.Teachers;
        Classes = original.Classes;
    }
    public GenerateScheduleForm()
    { }
}

/// <summary>
/// Record equality compares Items by array reference, not element by element.
/// </summary>
public record ScheduleConstraint(Id Id, Id[] Items, TimePreference TimePreference, int Priority);
