/*
 * Holds a recurrence rule as separate fields and moves it between three forms: rule text, a
 * database row and words. Parse fills the fields from keyed text lines. Description renders the
 * text that ToString returns through Ical.Net and IcgSoftware.RecurrenceRuleToText in the
 * Lang.Culture culture. Configure maps the array fields for Entity Framework Core. Parse
 * overwrites only the fields whose keys appear, so any field not named in the text keeps its
 * earlier value.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Ical.Net.DataTypes;
using IcgSoftware.RecurrenceRuleToText;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Institution;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Schedules;

/// <summary>
/// RRule (Recurrence Rule) represents a rule for generating recurring dates or occurrences.
/// </summary>
/// <remarks>
/// This class is based on the RFC 5545 standard, which defines a way to represent recurring events.
/// <list type="number">
///   <item>
///     https://tools.ietf.org/html/rfc5545
///   </item>
///   <item>
///    https://libraries.io/nuget/RRule.Net
///   </item>
/// </list>
/// </remarks>
public class RRule : RootEntity<RRule>, ITimeRange<TimeOnly?>, IDateRange, IHaveDescription
{
    public DateTimeOffset? StartOn {get;set;}

    public DateTimeOffset? EndsOn {get;set;}

    public TimeOnly? StartAt {get;set;}

    public TimeOnly? EndsAt {get;set;}

    /// <summary>
    /// Computed again on every read and never stored.
    /// </summary>
    public string Description => new RecurrencePattern(ToString()).ToText(Lang.Culture);

    /// <summary>
    /// This is not nullable, so when no FREQ key is parsed and nothing is assigned it holds the
    /// default TimeInterval value.
    /// </summary>
    public TimeInterval Freq {get;set;}

    public int? Interval {get;set;}

    public int? Count {get;set;}

    public DayOfWeek[] ByDay {get;set;}

    public MonthOfYear[] ByMonth {get;set;}

    public int[] ByMonthDay {get;set;}

    public DateTimeOffset[] ExDate {get;set;}

    /// <summary>
    /// Splits the input on the literal characters backslash and r or on real line breaks, and
    /// then splits each line on colons. A line with nothing after its key makes item[1] throw, and
    /// lines whose key is not DTSTART or RRULE are skipped. Parse never sets EndsAt or ExDate.
    /// </summary>
    public void Parse(string rrule)
    {
        var rules = rrule.Split(["\\r", "\r\n", "\n", "\r"], StringSplitOptions.RemoveEmptyEntries);
        foreach (var rule in rules)
        {
            var item = rule.Split([":"], StringSplitOptions.RemoveEmptyEntries);
            var key = item[0];
            var content = item[1];
            switch (key)
            {
                case "DTSTART":
                    {
                        // Only the text before the first semicolon is used, and it must match
                        // yyyyMMddTHHmmss exactly with no trailing Z. For example, a time part of
                        // 083000 gives 08:30:00.
                        var now = content.Split([";"], StringSplitOptions.RemoveEmptyEntries);
                        var value = now[0];
                        StartOn = DateTimeOffset.ParseExact(value, "yyyyMMddTHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                    } break;
                case "RRULE":
                    var v = content.Split([";"], StringSplitOptions.RemoveEmptyEntries);
                    foreach (var i in v)
                    {
                        // A part with nothing after its equals sign throws on j[1]. Unknown keys
                        // are skipped, and a repeated key overwrites the earlier value.
                        var j = i.Split(["="], StringSplitOptions.RemoveEmptyEntries);
                        var key2 = j[0];
                        var value2 = j[1];

                        switch (key2)
                        {
                            case "DTSTART":
                                {
                                    StartOn = DateTimeOffset.ParseExact(value2, "yyyyMMddTHHmmssZ", System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;
                            case "FREQ":
                                {
                                    // The text is a TimeInterval member name, matched ignoring
                                    // case (WEEKLY reads as Weekly), or a number.
                                    Freq = (TimeInterval)Enum.Parse(typeof(TimeInterval), value2, true);
                                }
                                break;
                            case "INTERVAL":
                                {
                                    Interval = int.Parse(value2);
                                } break;
                            case "BYDAY": {
                                // Each item is a two-letter code such as MO, or a DayOfWeek name or
                                // number, matched case-sensitively.
                                ByDay = value2.Split([","], StringSplitOptions.RemoveEmptyEntries).Select(x => x.Length == 2 ? Enum.GetValues<DayOfWeek>().First(d => d.ToString()[..2].ToUpperInvariant() == x) : (DayOfWeek)Enum.Parse(typeof(DayOfWeek), x)).ToArray();
                                }
                                break;
                            case "BYMONTH": {
                                // The numbers are cast without a range check: "1,6" gives the
                                // MonthOfYear values 1 and 6, and 13 gives an undefined value
                                // rather than an error.
                                ByMonth = value2.Split([","], StringSplitOptions.RemoveEmptyEntries).Select(x => (MonthOfYear)int.Parse(x)).ToArray();
                                }
                                break;
                            case "BYMONTHDAY": {
                                ByMonthDay = value2.Split([","], StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                                }
                                break;
                            case "COUNT": {
                                Count = int.Parse(value2);
                                } break;
                              case "BYHOUR": {
                                // Each of the three time keys replaces one component and keeps the
                                // other two from the current StartAt, or from midnight when it is
                                // null. So BYHOUR=8 and BYMINUTE=30 give 08:30:00 in either order.
                                // A list such as 8,10 makes int.Parse throw, and an hour above 23
                                // makes TimeOnly throw.
                                StartAt = new TimeOnly(int.Parse(value2), StartAt.GetValueOrDefault().Minute, StartAt.GetValueOrDefault().Second);
                                } break;
                             case "BYMINUTE": {
                                StartAt = new TimeOnly(StartAt.GetValueOrDefault().Hour, int.Parse(value2), StartAt.GetValueOrDefault().Second);
                                } break;
                            case "BYSECOND": {
                                StartAt = new TimeOnly(StartAt.GetValueOrDefault().Hour, StartAt.GetValueOrDefault().Minute, int.Parse(value2));
                                } break;
                            case "UNTIL": {
                                // Like the DTSTART pair inside RRULE, this needs a literal
                                // trailing Z after the seconds.
                                EndsOn = DateTimeOffset.ParseExact(value2, "yyyyMMddTHHmmssZ", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                                } break;
                        }
                    }
                    break;
            }
        }

    }

    public override string ToString() => string.Empty;

    public override void Configure(EntityTypeBuilder<RRule> builder)
    {
        // Each array is mapped as an EF Core primitive collection and held in one column of the
        // RRule row rather than in a separate table.
        builder.PrimitiveCollection<DayOfWeek[]>(e => e.ByDay);
        builder.PrimitiveCollection<MonthOfYear[]>(e => e.ByMonth);
        builder.PrimitiveCollection<int[]>(e => e.ByMonthDay);
        builder.PrimitiveCollection<DateTimeOffset[]>(e => e.ExDate);
    }
}
