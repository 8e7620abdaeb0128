using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Platform.Models.Calendar;

/// <summary>
///     Fluent builder for constructing an <see cref="RRule"/> instance.
///     Allows incremental construction of recurrence rules with optional frequency, interval,
///     count, weekday, month and exclusion filters.
///     </summary>
///     <remarks>
///     - Both specific recurrence counts and absolute end dates may be
///       set simultaneously on the constructed <see cref="RRule"/>.<br/>
///     - Removal commands ignore attempts to remove non-existent entries.
///     </remarks>
public class RRuleBuilder
{
    /// <summary>
    /// Each set stays null until its first Add or Exclude, so Build can tell a filter that was
    /// never touched (null array) from one that was emptied by removals (empty array).
    /// </summary>
    private HashSet<DayOfWeek>?               _byDay;
    private HashSet<MonthOfYear>?             _byMonth;
    private int?                              _count;
    /// <summary>
    /// Value fields default to their zero value (default instant, midnight) when never set, and
    /// Build copies those defaults unchanged.
    /// </summary>
    private DateTimeOffset                    _dtStart;
    private TimeOnly                          _endsAt;
    private HashSet<DateTimeOffset>?          _exDate;
    /// <summary>
    /// Left unset, the frequency is the enum's default member, since nothing here requires a call
    /// to Freq.
    /// </summary>
    private TimeInterval                      _freq;
    /// <summary>
    /// Interval and count stay null until set, so the built rule carries null rather than zero when
    /// the caller never chose them.
    /// </summary>
    private int?                              _interval;
    private TimeOnly                          _startAt;
    private DateTimeOffset                    _until;

    /// <summary>
    ///     Sets the interval unit (e.g., <see cref="TimeInterval.Daily"/> / <see cref="TimeInterval.Weekly"/>)     
    /// </summary>
    /// <param name="freq">The intended period 
    /// (<see cref="TimeInterval.Daily"/>/<see cref="TimeInterval.Weekly"/>/…)</param>
    public RRuleBuilder Freq(TimeInterval freq)
    {
        _freq = freq;

        return this;
    }

    /// <summary>
    ///     Sets the recurrence step (e.g., every <paramref name="interval"/> day(s)/week(s)/month(s))     
    /// </summary>
    /// <param name="interval">Positive integer greater than zero required by callers</param>
    public RRuleBuilder Interval(int interval)
    {
        _interval = interval;

        return this;
    }

    /// <summary>
    ///     Sets maximum number of occurrences (RFC "COUNT").     
    /// </summary>
    public RRuleBuilder Count(int count)
    {
        // Shares the field with EndsAfter, so whichever of the two is called last wins; zero or
        // negative values are stored as given.
        _count = count;

        return this;
    }

    /// <summary>
    ///     Anchor instant used when evaluating recurring occurrences (<c>DTSTART</c>).     
    /// </summary>
    public RRuleBuilder StartOn(DateTimeOffset startOn)
    {
        _dtStart = startOn;

        return this;
    }

    /// <summary>
    ///     Absolute end instant for the series (<c>UNTIL</c>).     
    /// </summary>
    public RRuleBuilder EndsOn(DateTimeOffset endsOn)
    {
        // Setting this does not clear a count, so the built rule may carry both limits at once.
        _until = endsOn;

        return this;
    }

    /// <summary>
    ///     Local start time within each matching calendar step (<c>BYHOUR</c>/<c>BYMINUTE</c>/<c>BYSECOND</c>).     
    /// </summary>
    public RRuleBuilder StartAt(TimeOnly startAt)
    {
        _startAt = startAt;

        return this;
    }

    /// <summary>
    ///     Local end time within each matching calendar step.     
    /// </summary>
    public RRuleBuilder EndsAt(TimeOnly endsAt)
    {
        _endsAt = endsAt;

        return this;
    }

    /// <summary>
    ///     Same as <see cref="Count"/> but expressed as “after N times,” logically equivalent.     
    /// </summary>
    public RRuleBuilder EndsAfter(int count)
    {
        // Writes the same field as Count; calling Count(5) and then EndsAfter(3) leaves 3.
        _count = count;

        return this;
    }

    /// <summary>
    ///     Adds one or more weekdays into the <see cref="RRule.ByDay"/> filter.     
    /// </summary>
    public RRuleBuilder Add(params DayOfWeek[] dayOfWeeks)
    {
        // Adding the same weekday twice keeps a single entry because the backing store is a set.
        _byDay ??= [];

        foreach (var day in dayOfWeeks)
            _byDay.Add(day);

        return this;
    }

    /// <summary>
    ///     Removes previously added weekdays from the <see cref="RRule.ByDay"/> filter.     
    /// </summary>
    public RRuleBuilder Remove(params DayOfWeek[] dayOfWeeks)
    {
        // Removing before any Add keeps the filter null, so the built rule still has no weekday
        // filter.
        if (_byDay is null)
            return this;

        foreach (var day in dayOfWeeks)
            _byDay.Remove(day);

        return this;
    }

    /// <summary>
    ///     Adds one or more <see cref="MonthOfYear"/> entries into the yearly month filter.     
    /// </summary>
    public RRuleBuilder Add(params MonthOfYear[] months)
    {
        _byMonth ??= [];

        foreach (var month in months)
            _byMonth.Add(month);

        return this;
    }

    /// <summary>
    ///     Removes one or more previously added <see cref="MonthOfYear"/> entries from the yearly month filter.     
    /// </summary>
    public RRuleBuilder Remove(params MonthOfYear[] months)
    {
        // As with weekdays, removal before any Add leaves the month filter null.
        if (_byMonth is null)
            return this;

        foreach (var month in months)
            _byMonth.Remove(month);

        return this;
    }

    /// <summary>
    ///     Adds excluded instants skipped when resolving recurrence (stored as <see cref="RRule.ExDate"/>).     
    /// </summary>
    public RRuleBuilder Exclude(params DateTimeOffset[] exceptions)
    {
        // Instants are compared with DateTimeOffset equality, which compares UTC moments, so the
        // same moment written with two offsets counts as one exclusion.
        _exDate ??= [];

        foreach (var exception in exceptions)
            _exDate.Add(exception);

        return this;
    }

    /// <summary>
    ///     Removes previously added exclusions.     
    /// </summary>
    public RRuleBuilder RemoveExclude(params DateTimeOffset[] exceptions)
    {
        // Unlike the weekday and month removals, this creates an empty set, so calling it first
        // makes Build emit an empty exclusion array instead of null.
        _exDate ??= [];

        foreach (var exception in exceptions)
            _exDate.Remove(exception);

        return this;
    }

    /// <summary>
    ///     Materializes the configured <see cref="RRule"/>. No validation is performed.     
    /// </summary>
    public RRule Build() =>
        new()
        {
            Freq     = _freq,
            Interval = _interval,
            Count    = _count,

            ByMonth  = _byMonth?.ToArray(),
            ByDay    = _byDay?.ToArray(),

            StartOn  = _dtStart,
            EndsOn   = _until,

            StartAt  = _startAt,
            EndsAt   = _endsAt,

            ExDate   = _exDate?.ToArray()
        };
}
