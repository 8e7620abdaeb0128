/*
 * Adds TimeSpan values from a sequence, returning TimeSpan.Zero when nothing is left to add.
 */
namespace galneTra.Platform.Standard.Extensions;

public static class TimeSpanHelper
{
  #region Methods
  public static TimeSpan Sum(this IEnumerable<TimeSpan> timeSpans)
  {
    // The sequence is copied to a list unless it already is one, so the Any check and the
    // Aggregate pass do not enumerate the source twice.
    var enumerable = timeSpans as IList<TimeSpan> ?? timeSpans.ToList();
    // TimeSpan.Add throws OverflowException if the running total leaves the TimeSpan range.
    return enumerable.Any() ? enumerable.Aggregate((current, timeSpan) => current.Add(timeSpan)) : TimeSpan.Zero;
  }

  public static TimeSpan Sum(this IEnumerable<TimeSpan?> timeSpans)
  {
    // Null entries are dropped first, so an all-null input also sums to TimeSpan.Zero.
    return timeSpans.Where(timeSpan => timeSpan.HasValue).Select(timeSpan => timeSpan.Value).Sum();
  }
  #endregion
}
