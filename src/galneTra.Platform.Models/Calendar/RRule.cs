using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.Platform.Models.Calendar;
/// <summary>
/// ---------------------
///    RRule Properties
/// ---------------------
///  ┌────────────────────────────────────────────────────────────────────────────┐
///  │   Property    │  Valid Values                                              │
///  ├────────────────────────────────────────────────────────────────────────────┤
///  │   FREQ        │  SECONDLY, MINUTELY, HOURLY, DAILY, WEEKLY, MONTHLY, YEARLY│
///  │   INTERVAL    │  Any positive integer (e.g. 1, 2, 3...)                    │
///  │   BYDAY       │  MO, TU, WE, TH, FR, SA, SU                               │
///  │   BYMONTH     │  1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12                    │
///  │   BYMONTHDAY  │  1-31 or -1 to -31                                        │
///  │   COUNT       │  Any positive integer                                      │
///  │   BYHOUR      │  0-23                                                     │
///  │   BYMINUTE    │  0-59                                                      │
///  │   BYSECOND    │  0-59                                                     │
///  └────────────────────────────────────────────────────────────────────────────┘
/// ---------------------
///  Detailed Explanation
/// ---------------------
///  1. FREQ (Frequency):
///     - SECONDLY: Repeats every second.
///     - MINUTELY: Repeats every minute.
///     - HOURLY: Repeats every hour.
///     - DAILY: Repeats every day.
///     - WEEKLY: Repeats every week.
///     - MONTHLY: Repeats every month.
///     - YEARLY: Repeats every year.
///
///  2. INTERVAL:
///     - The interval between repetitions. For example, if FREQ=DAILY and INTERVAL=2, the event repeats every 2 days.
///
///  3. BYDAY (By Day of Week):
///     - Specifies the days of the week on which the event should repeat. Valid values are MO (Monday), TU (Tuesday), WE (Wednesday), TH (Thursday), FR (Friday), SA (Saturday), SU (Sunday).
///     - Example: BYDAY=MO,WE,FR (repeats on Monday, Wednesday, and Friday).
///
///  4. BYMONTH (By Month):
///     - Specifies the months in which the event should repeat. Valid values are 1 to 12, representing the months of the year.
///     - Example: BYMONTH=1,7 (repeats in January and July).
///
///  5. BYMONTHDAY (By Month Day):
///     - Specifies the days of the month on which the event should repeat. Valid values are 1 to 31 or -1 to -31 (for negative days counting from the end of the month).
///     - Example: BYMONTHDAY=15,-1 (repeats on the 15th day of the month and the last day of the month).
///
///  6. COUNT:
///     - Specifies the total number of occurrences of the event. For example, COUNT=5 means the event will occur 5 times.
///
///  7. BYHOUR (By Hour):
///     - Specifies the hours of the day at which the event should occur. Valid values are 0 to 23, representing the hours in a 24-hour clock.
///     - Example: BYHOUR=9,17 (repeats at 9 AM and 5 PM).
///
///  8. BYMINUTE (By Minute):
///     - Specifies the minutes of the hour at which the event should occur. Valid values are 0 to 59.
///     - Example: BYMINUTE=30 (repeats at 30 minutes past the hour).
///
///  9. BYSECOND (By Second):
///     - Specifies the seconds of the minute at which the event should occur. Valid values are 0 to 59.
///     - Example: BYSECOND=30 (repeats at 30 seconds past the minute).
/// </summary>
public class RRule : RootEntity<RRule>, ITimeRange<TimeOnly?>, 
    IDateRange, IHaveDescription
{
    /// <summary>
    /// Fields mirror the recurrence properties in the summary. Each is null when the rule text does
    /// not set it, except Freq, which has an enum default.
    /// </summary>
    public TimeInterval Freq { get; set; }
    public int? Interval { get; set; }
    public int? Count { get; set; }
    public DayOfWeek[]? ByDay { get; set; }
    public MonthOfYear[]? ByMonth { get; set; }
    public int[]? ByMonthDay { get; set; }
    /// <summary>
    /// Excluded dates are kept here, but Parse never fills them.
    /// </summary>
    public DateTimeOffset[]? ExDate { get; set; }
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }
    /// <summary>
    /// Description is always empty and has no setter.
    /// </summary>
    public string Description
    {
        get
        {
            return string.Empty;
        }
    }
    public TimeOnly? StartAt { get; set; }
    public TimeOnly? EndsAt { get; set; }
    /// <summary>
    /// Reads text lines into this rule. Keys it does not know are ignored, and values already set
    /// stay unless a later key overwrites them.
    /// </summary>
    public void Parse(string rrule)
    {
        // Any malformed or unsupported part ends parsing with a FormatException that names the
        // rule text, so a half-read rule is never taken for a whole one.
        try
        {
            // Lines are separated either by the two characters backslash and r, or by real line
            // breaks.
            var lines = rrule.Split(new[] { "\\r", "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                // A line with no colon has no parts[1]. The resulting exception ends the whole
                // parse.
                var parts = line.Split(new[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                var key = parts[0];
                var value = parts[1];
                switch (key)
                {
                    case "DTSTART":
                        // Only the text before the first semicolon is used. The date must come
                        // first, and a following parameter such as a time zone is dropped.
                        var dtstart = value.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        var date = dtstart[0];
                        // The DTSTART line uses a format without a trailing Z, while the RRULE
                        // DTSTART and UNTIL formats require one. A value like 20240101T090000 fits
                        // only this one.
                        StartOn = DateTimeOffset.ParseExact(date, "yyyyMMddTHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "RRULE":
                        var rruleParts = value.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var rrulePart in rruleParts)
                        {
                            var rruleKeyValue = rrulePart.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                            var rruleKey = rruleKeyValue[0];
                            var rruleValue = rruleKeyValue[1];
                            switch (rruleKey)
                            {
                                case "DTSTART":
                                    StartOn = DateTimeOffset.ParseExact(rruleValue, "yyyyMMddTHHmmssZ", System.Globalization.CultureInfo.InvariantCulture);
                                    break;
                                case "FREQ":
                                    // The name is matched to a TimeInterval member ignoring
                                    // case, so WEEKLY and Weekly both read as Weekly.
                                    Freq = (TimeInterval)Enum.Parse(typeof(TimeInterval), rruleValue, true);
                                    break;
                                case "INTERVAL":
                                    Interval = int.Parse(rruleValue);
                                    break;
                                case "BYDAY":
                                    // Day codes may be two-letter codes such as MO or full
                                    // DayOfWeek names such as Monday.
                                    ByDay = rruleValue.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(ParseDay).ToArray();
                                    break;
                                case "BYMONTH":
                                    // Month numbers are cast straight to MonthOfYear, so the
                                    // numeric values of that enum decide which month each number
                                    // means.
                                    ByMonth = rruleValue.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(x => (MonthOfYear)int.Parse(x)).ToArray();
                                    break;
                                case "BYMONTHDAY":
                                    // Negative days such as -1 pass through unchanged; their
                                    // meaning is left to whoever reads ByMonthDay.
                                    ByMonthDay = rruleValue.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                                    break;
                                case "COUNT":
                                    Count = int.Parse(rruleValue);
                                    break;
                                case "BYHOUR":
                                    // BYHOUR, BYMINUTE and BYSECOND each rebuild StartAt from the
                                    // parts already set. Missing parts default to zero from
                                    // DateTime.MinValue, so any order works. Example: BYMINUTE=30
                                    // then BYHOUR=9 gives 09:30:00. A list such as 9,17 fails
                                    // int.Parse, and values outside the TimeOnly range throw.
                                    StartAt = new TimeOnly(int.Parse(rruleValue), StartAt?.Minute ?? DateTime.MinValue.Minute, StartAt?.Second ?? DateTime.MinValue.Second);
                                    break;
                                case "BYMINUTE":
                                    StartAt = new TimeOnly(StartAt?.Hour ?? DateTime.MinValue.Hour, int.Parse(rruleValue), StartAt?.Second ?? DateTime.MinValue.Second);
                                    break;
                                case "BYSECOND":
                                    StartAt = new TimeOnly(StartAt?.Hour ?? DateTime.MinValue.Hour, StartAt?.Minute ?? DateTime.MinValue.Minute, int.Parse(rruleValue));
                                    break;
                                case "UNTIL":
                                    // UNTIL becomes the end date; COUNT is kept separately and
                                    // neither limits the other here.
                                    EndsOn = DateTimeOffset.ParseExact(rruleValue, "yyyyMMddTHHmmssZ", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                                    break;

                            }
                        }
                        break;
                }
            }
        }
        catch (Exception e) { throw new FormatException($"The recurrence rule '{rrule}' could not be read.", e); }
    }
    private static DayOfWeek ParseDay(string x)
    {
        return x switch
        {
            "MO" => DayOfWeek.Monday,
            "TU" => DayOfWeek.Tuesday,
            "WE" => DayOfWeek.Wednesday,
            "TH" => DayOfWeek.Thursday,
            "FR" => DayOfWeek.Friday,
            "SA" => DayOfWeek.Saturday,
            "SU" => DayOfWeek.Sunday,
            _ => (DayOfWeek)Enum.Parse(typeof(DayOfWeek), x)
        };
    }
    /// <summary>
    /// ToString always returns an empty string, so it does not rebuild the rule text.
    /// </summary>
    public override string ToString()
    {
        return string.Empty;
    }
    public override void Configure(EntityTypeBuilder<RRule> builder)
    {
        // The arrays are mapped as primitive collections, so each is stored within the rule row
        // rather than as its own table.
        builder.PrimitiveCollection(e => e.ByDay);
        builder.PrimitiveCollection(e => e.ByMonth);
        builder.PrimitiveCollection(e => e.ByMonthDay);
        builder.PrimitiveCollection(e => e.ExDate);
        // The index on start date and time excludes soft-deleted rules.
        builder.HasIndex(nameof(StartOn), nameof(StartAt)).WhenNotDeleted();
    }
}
