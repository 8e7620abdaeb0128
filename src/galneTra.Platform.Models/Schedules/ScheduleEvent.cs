/*
 * Describes one timetable slot: its date, start and end times, subject and activity text, display
 * colours, and flags for what may be done on it. Equality, hashing and ordering are all built from
 * the same core fields: EventDate, StartAt, EndsAt, Discipline and Activity. Colours, room, owner,
 * description and flags never affect them. Equals additionally requires the same Id.
 */
using System;
using System.Collections.Generic;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Schedules;

public record ScheduleEvent : Model, ITimeRange<TimeSpan>, IComparable<ScheduleEvent>, IHaveDescription, IEqualityComparer<ScheduleEvent>, IEquatable<ScheduleEvent>
{
    public string? Group { get; set; }
    public string Discipline { get; set; } = null!;
    public string Activity { get; set; } = null!;
    public string? Description { get; set; }
    public string? Owner { get; set; }
    public string? TimeColor { get; set; }
    public string? Room { get; set; }
    public DateTime EventDate { get; set; }
    public string? ActivityColor { get; set; }
    public string? Color { get; set; }
    public string? Foreground { get; set; }
    public TimeSpan StartAt { get; set; }
    public TimeSpan EndsAt { get; set; }

    /// <summary>
    /// Combines only the core fields with XOR and leaves Id out. This still agrees with Equals,
    /// because events that are equal always share these fields.
    /// </summary>
    public override int GetHashCode()
    {
        return EventDate.GetHashCode() ^ StartAt.GetHashCode() ^ EndsAt.GetHashCode() ^ (Discipline ?? string.Empty).GetHashCode() ^
               (Activity ?? string.Empty).GetHashCode();
    }

    /// <summary>
    /// Orders by date, then start, then end, then Discipline and Activity by ordinal comparison,
    /// and a null other sorts first. For example, for two events on the same day starting at 08:00
    /// and 09:00, the 08:00 one returns a negative value. Id is not compared, so two events that
    /// differ only by Id return 0 here while Equals returns false.
    /// </summary>
    public int CompareTo(ScheduleEvent? other)
    {
        if (other is null)
        {
            return 1;
        }

        if (EventDate != other.EventDate)
        {
            return EventDate.CompareTo(other.EventDate);
        }

        if (StartAt != other.StartAt)
        {
            return StartAt.CompareTo(other.StartAt);
        }

        if (EndsAt != other.EndsAt)
        {
            return EndsAt.CompareTo(other.EndsAt);
        }

        if (Discipline != other.Discipline)
        {
            return string.Compare(Discipline, other.Discipline, StringComparison.Ordinal);
        }

        if (Activity != other.Activity)
        {
            return string.Compare(Activity, other.Activity, StringComparison.Ordinal);
        }

        return 0;
    }

    /// <summary>
    /// Two nulls are equal and one null is not; the non-null case defers to the instance Equals.
    /// </summary>
    public bool Equals(ScheduleEvent? x, ScheduleEvent? y)
    {
        return x is null ? y is null : x.Equals(y);
    }

    public int GetHashCode(ScheduleEvent obj)
    {
        return obj.GetHashCode();
    }

    public virtual bool Equals(ScheduleEvent? other)
    {
        if (other is null)
        {
            return false;
        }

        return Id == other.Id && 
               EventDate == other.EventDate && 
               StartAt == other.StartAt && 
               EndsAt == other.EndsAt && 
               Discipline == other.Discipline && 
               Activity == other.Activity;
    }

    public bool CanGraded { get; set; }
    public bool CanTakenAttendance { get; set; }
    public bool CanAssignSupervisor { get; set; }
    public bool CanAssignGrader { get; set; }
    public bool CanAssignTeacher { get; set; }
    public bool CanSendSms { get; set; }
}
