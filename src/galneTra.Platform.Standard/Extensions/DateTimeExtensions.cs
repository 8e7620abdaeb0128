using System.Globalization;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Conversions between the date and time types, and day bounds.
/// </summary>
public static class DateTimeExtensions
{
    /// <summary>
    /// ISO 8601 round-trip text, as query strings and routes carry dates.
    /// </summary>
    public static string Iso(this DateTimeOffset date) => date.ToString("o", CultureInfo.InvariantCulture);

    public static DateTime LocalDateTime(this DateTimeOffset date) => date.LocalDateTime;

    public static DateTime? LocalDateTime(this DateTimeOffset? date) => date?.LocalDateTime;

    public static DateTimeOffset? StartOfDay(this DateTimeOffset? date) => date is { } d ? new DateTimeOffset(d.Date, d.Offset) : null;

    public static DateTimeOffset? EndOfDay(this DateTimeOffset? date) => date is { } d ? new DateTimeOffset(d.Date, d.Offset).AddDays(1).AddTicks(-1) : null;

    /// <summary>
    /// A date the server sent in UTC, shown in local time; a local or unspecified date is kept as
    /// it is. A missing date gives default.
    /// </summary>
    public static DateTime LocalDateTime(this DateTime date) => date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date;

    public static DateTime LocalDateTime(this DateTime? date) => date is { } d ? d.LocalDateTime() : default;

    public static DateTime StartOfDay(this DateTime date) => date.Date;

    /// <summary>
    /// The last tick of the date's day.
    /// </summary>
    public static DateTime EndOfDay(this DateTime date) => date.Date.AddDays(1).AddTicks(-1);

    /// <summary>
    /// The Monday of the date's week (weeks start on Monday), at the date's own time of day.
    /// </summary>
    public static DateTime StartOfWeek(this DateTime date) => date.AddDays(-(((int)date.DayOfWeek + 6) % 7));

    /// <summary>
    /// The Sunday of the date's week, at the date's own time of day.
    /// </summary>
    public static DateTime EndOfWeek(this DateTime date) => date.StartOfWeek().AddDays(6);

    public static DateTimeOffset EndOfWeek(this DateTimeOffset date) => date.AddDays(6 - ((int)date.DayOfWeek + 6) % 7);

    /// <summary>
    /// The start of this week's Monday (the date's own day when it is a Monday).
    /// </summary>
    public static DateTime LastMonday(this DateTime date) => date.Date.StartOfWeek();

    /// <summary>
    /// The last moment of the date's month.
    /// </summary>
    public static DateTime EndOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1, 0, 0, 0, date.Kind).AddMonths(1).AddTicks(-1);

    /// <summary>
    /// A period as text, "start - end" in the short date format; a missing bound is left out.
    /// </summary>
    public static string Humanize(this DateTime? startOn, DateTime? endsOn) =>
        string.Join(" - ", new[] { startOn, endsOn }.Where(e => e.HasValue).Select(e => e!.Value.ToString("d", CultureInfo.CurrentCulture)));

    public static TimeOnly ToTimeOnly(this DateTime date) => TimeOnly.FromDateTime(date);

    public static TimeOnly ToTimeOnly(this TimeSpan time) => TimeOnly.FromTimeSpan(time);

    public static TimeOnly? ToTimeOnly(this TimeSpan? time) => time is { } t ? TimeOnly.FromTimeSpan(t) : null;

    public static TimeSpan? ToTimeSpan(this TimeOnly? time) => time?.ToTimeSpan();

    /// <summary>
    /// The time on today's date.
    /// </summary>
    public static DateTime ToDateTime(this TimeOnly time) => DateTime.Today.Add(time.ToTimeSpan());

    public static DateTime? ToDateTime(this TimeOnly? time) => time?.ToDateTime();

    public static DateTime ToDateTime(this TimeSpan time) => DateTime.Today.Add(time);

    public static DateTime? ToDateTime(this TimeSpan? time) => time?.ToDateTime();

    public static DateTimeOffset ToDateTimeOffset(this TimeOnly time) => time.ToDateTime();

    public static DateTimeOffset? ToDateTimeOffset(this TimeOnly? time) => time?.ToDateTimeOffset();

    public static DateTimeOffset ToDateTimeOffset(this TimeSpan time) => time.ToDateTime();

    public static DateTimeOffset? ToDateTimeOffset(this TimeSpan? time) => time?.ToDateTimeOffset();
}
