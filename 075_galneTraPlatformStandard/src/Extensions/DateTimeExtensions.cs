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
