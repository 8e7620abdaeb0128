namespace galneTra.Academics.Studies.Fakes;

/// <summary>
/// Date steps used by StudyFaker to lay out weekly sessions.
/// </summary>
public static class DateExtensions
{
    /// <summary>
    /// The first Monday-to-Friday date on or after the given date; a Saturday or Sunday moves to
    /// the following Monday.
    /// </summary>
    public static DateTimeOffset OnNextBusinessDay(this DateTimeOffset date) => date.DayOfWeek switch
    {
        DayOfWeek.Saturday => date.AddDays(2),
        DayOfWeek.Sunday => date.AddDays(1),
        _ => date,
    };

    /// <summary>
    /// The given date and the same weekday of every following week, up to and including endsOn.
    /// </summary>
    public static IEnumerable<DateTimeOffset> EachWeek(this DateTimeOffset date, DateTimeOffset endsOn)
    {
        for (var day = date; day <= endsOn; day = day.AddDays(7))
            yield return day;
    }
}
