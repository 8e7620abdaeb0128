/*
 * Holds a recurring weekly time slot: a time-of-day window, an optional span of calendar dates it
 * applies over, and one flag per weekday from IWeekDays.
 */
using galneTra.Platform.Models.Calendar.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Calendar;


/// <summary>
/// Excluded from the EF Core model, so no table is created for it and it lives only in memory.
/// </summary>
[NotMapped]
public class TimeRange : RootEntity<TimeRange>, IWeekDays, IDateRange, ITimeRange
{
    public long? OwnerId { get; set; }
    /// <summary>
    /// A single DayOfWeek sits beside the seven weekday flags; the class itself does not keep the
    /// two in step.
    /// </summary>
    public DayOfWeek DayOfWeek { get; set; }
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }
    /// <summary>
    /// StartAt and EndsAt are times of day without a date, while StartOn and EndsOn bound the
    /// calendar dates the slot covers.
    /// </summary>
    public TimeOnly StartAt { get; set; }
    public TimeOnly EndsAt { get; set; }
    public bool OnMonday { get; set; }
    public bool OnTuesday { get; set; }
    public bool OnWednesday { get; set; }
    public bool OnThursday { get; set; }
    public bool OnFriday { get; set; }
    public bool OnSaturday { get; set; }
    public bool OnSunday { get; set; }
}
