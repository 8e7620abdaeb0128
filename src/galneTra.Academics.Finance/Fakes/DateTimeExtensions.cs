namespace galneTra.Academics.Finance.Fakes;

/// <summary>Month steps and the earlier of two dates, for the sample data of a campaign.</summary>
internal static class DateTimeExtensions
{
    /// <summary>The first date, then every <paramref name="months"/> months after it, up to <paramref name="endsOn"/>.</summary>
    public static IEnumerable<DateTimeOffset> EachMonth(this DateTimeOffset startOn, DateTimeOffset endsOn, int months)
    {
        for (var date = startOn; date <= endsOn; date = date.AddMonths(months))
            yield return date;
    }

    /// <summary>The earlier of the two dates; a missing first date gives the second.</summary>
    public static DateTimeOffset Min(DateTimeOffset? first, DateTimeOffset second) =>
        first is { } value && value < second ? value : second;
}
