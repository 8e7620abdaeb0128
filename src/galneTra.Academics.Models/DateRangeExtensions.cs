using System.Globalization;
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Day walks, short dates and range tests the academic models use on dates and date ranges.
/// </summary>
public static class DateRangeExtensions
{
    /// <summary>
    /// Each day from <paramref name="from"/> to <paramref name="thru"/>, both included, at midnight.
    /// </summary>
    public static IEnumerable<DateTime> EachDay(this DateTime from, DateTime thru)
    {
        for (DateTime day = from.Date; day <= thru.Date; day = day.AddDays(1))
        {
            yield return day;
        }
    }

    /// <summary>
    /// Each day from <paramref name="from"/> to <paramref name="thru"/>, both included, at midnight in the offset of <paramref name="from"/>.
    /// </summary>
    public static IEnumerable<DateTimeOffset> EachDay(this DateTimeOffset from, DateTimeOffset thru)
    {
        for (DateTimeOffset day = new(from.Date, from.Offset); day.Date <= thru.Date; day = day.AddDays(1))
        {
            yield return day;
        }
    }

    /// <summary>
    /// The date in the current culture's short date pattern.
    /// </summary>
    public static string ToShortDate(this DateTimeOffset date) => date.ToString("d", CultureInfo.CurrentCulture);

    public static string? ToShortDate(this DateTimeOffset? date) => date?.ToShortDate();

    /// <summary>
    /// Whether the range lies wholly between <paramref name="startOn"/> and <paramref name="endsOn"/>; a null bound is open.
    /// </summary>
    public static bool Between(this IDateRange<DateTimeOffset?> range, DateTimeOffset? startOn, DateTimeOffset? endsOn)
        => (startOn == null || range.StartOn >= startOn) && (endsOn == null || range.EndsOn <= endsOn);
}
