using System.Globalization;

namespace galneTra.Academics.Calendar;

/// <summary>
/// Weekday indexes and week bounds used by the timetable planner and drawer (ISO weeks, Monday first).
/// </summary>
public static class DateTimeExtensions
{
    /// <summary>
    /// The position of a weekday counted from <paramref name="firstDay"/> (Sunday unless given).
    /// </summary>
    public static int Index(this DayOfWeek day, DayOfWeek firstDay = DayOfWeek.Sunday) => ((int)day - (int)firstDay + 7) % 7;

    /// <summary>
    /// The weekday at <paramref name="index"/> counted from <paramref name="firstDay"/>; the inverse of <see cref="Index"/>.
    /// </summary>
    public static DayOfWeek FromIndex(DayOfWeek firstDay, int index) => (DayOfWeek)(((int)firstDay + index) % 7);

    public static int WeekNumber(this DateTimeOffset date) => ISOWeek.GetWeekOfYear(date.DateTime);

    /// <summary>
    /// The Monday of the date's week, at the date's own time of day.
    /// </summary>
    public static DateTimeOffset StartOfWeek(this DateTimeOffset date) => date.AddDays(-date.DayOfWeek.Index(DayOfWeek.Monday));

    public static DateTimeOffset StartOfNextWeek(this DateTimeOffset date) => date.StartOfWeek().AddDays(7);
}
