/*
 * Collects rule settings through chained calls that each store one value and return the same
 * builder, then Build copies them into a new RRule. Days, months and excluded dates are kept in
 * sets, so duplicates collapse. Build turns each set into a fresh array, so later builder calls do
 * not change a rule that was already built.
 */
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Platform.Models.Schedules;

public class RRuleBuilder
{
    private TimeInterval _freq;
    private int? _interval;
    private int? _count;
    private HashSet<DayOfWeek>? _byDay;
    private HashSet<MonthOfYear>? _byMonth;
    /// <summary>
    /// These four fields are not nullable, so Build always sets StartOn, EndsOn, StartAt and EndsAt
    /// on the rule. A field that was never set arrives as its type's default value, such as
    /// midnight for the times.
    /// </summary>
    private DateTimeOffset _dtStart;
    private DateTimeOffset _until;
    private TimeOnly _startAt;
    private TimeOnly _endsAt;
    private HashSet<DateTimeOffset>? _exDate;

    public RRuleBuilder Freq(TimeInterval freq)
    {
        _freq = freq;
        return this;
    }

    public RRuleBuilder Interval(int interval)
    {
        _interval = interval;
        return this;
    }

    public RRuleBuilder Count(int count)
    {
        _count = count;
        return this;
    }

    public RRuleBuilder StartOn(DateTimeOffset startOn)
    {
        _dtStart = startOn;
        return this;
    }

    public RRuleBuilder EndsOn(DateTimeOffset endsOn)
    {
        _until = endsOn;
        return this;
    }

    public RRuleBuilder StartAt(TimeOnly startAt)
    {
        _startAt = startAt;
        return this;
    }

    public RRuleBuilder EndsAt(TimeOnly endsAt)
    {
        _endsAt = endsAt;
        return this;
    }

    /// <summary>
    /// Count and EndsAfter both write _count, so whichever is called last wins.
    /// </summary>
    public RRuleBuilder EndsAfter(int count)
    {
        _count = count;
        return this;
    }

    public RRuleBuilder Add(params DayOfWeek[] dayOfWeeks)
    {
        // The set is created on first use and stays null until then, so Build leaves ByDay null if
        // Add is never called. Add(Monday, Monday) stores Monday once.
        _byDay ??= [];
        foreach (var dayOfWeek in dayOfWeeks)
        {
            _byDay.Add(dayOfWeek);
        }
        return this;
    }

    public RRuleBuilder Remove(params DayOfWeek[] dayOfWeeks)
    {
        // Removing before any Add does nothing and keeps ByDay null. Removing every added day
        // leaves an empty set, which Build turns into an empty array.
        if (_byDay == null) return this;
        foreach (var dayOfWeek in dayOfWeeks)
        {
            _byDay.Remove(dayOfWeek);
        }
        return this;
    }

    public RRuleBuilder Add(params MonthOfYear[] months)
    {
        _byMonth ??= [];
        foreach (var month in months)
        {
            _byMonth.Add(month);
        }
        return this;
    }

    public RRuleBuilder Remove(params MonthOfYear[] months)
    {
        if (_byMonth == null) return this;
        foreach (var month in months)
        {
            _byMonth.Remove(month);
        }
        return this;
    }

    public RRuleBuilder Exclude(params DateTimeOffset[] exceptions)
    {
        _exDate ??= [];
        foreach (var exception in exceptions)
        {
            _exDate.Add(exception);
        }
        return this;
    }

    public RRuleBuilder RemoveExclude(params DateTimeOffset[] exceptions)
    {
        // Unlike the day and month Remove methods, this one creates the set when it is missing, so
        // afterwards Build gives an empty ExDate array instead of null.
        _exDate ??= [];
        foreach (var exception in exceptions)
        {
            _exDate.Remove(exception);
        }
        return this;
    }

    public RRule Build()
    {
        // The array order follows set enumeration, which is not guaranteed to match the order of
        // the Add calls.
        var rrule = new RRule
        {
            Freq = _freq,
            Interval = _interval,
            Count = _count,

            ByMonth = _byMonth?.ToArray(),
            ByDay = _byDay?.ToArray(),

            StartOn = _dtStart,
            EndsOn = _until,
            StartAt = _startAt,
            EndsAt = _endsAt,

            ExDate = _exDate?.ToArray()
        };

        return rrule;
    }
}
