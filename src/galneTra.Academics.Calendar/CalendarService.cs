/*
 * Builds a one-hour iCalendar event that starts at the current UTC time and carries one recurrence
 * rule. It then adds the event to a new calendar and serializes that calendar to iCalendar text
 * with Ical.Net.
 */
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Ical.Net.Serialization;
using Microsoft.Extensions.Logging;

namespace galneTra.Academics.Calendar;

public class CalendarService(ILogger<CalendarService> logger)
{
    private readonly ILogger<CalendarService> _logger = logger;

    public static void Test()
    {
        var utcNow = DateTimeOffset.UtcNow;
        var endTime = utcNow.AddHours(1);

        // Object initializers run after the constructor, so Frequency ends as Daily rather than
        // the Hourly passed in; with Interval 2 and ByDay Monday, Count caps the series at five
        // occurrences.
        var rrule = new RecurrencePattern(FrequencyType.Hourly)
        {
            Count = 5,
            Frequency = FrequencyType.Daily,
            Interval = 2,
            ByDay = [new WeekDay(DayOfWeek.Monday)]
        };

        // Start and DtStart get the same UTC instant, and End is one hour later.
        var ev = new CalendarEvent
        {
            Start = new CalDateTime(utcNow.UtcDateTime, true),
            End = new CalDateTime(endTime.UtcDateTime, true),
            RecurrenceRules = [rrule],
            DtStart = new CalDateTime(utcNow.UtcDateTime, true)
        };

        var cal = new Ical.Net.Calendar();
        cal.Events.Add(ev);

        var serializer = new CalendarSerializer();
        var serialized = serializer.SerializeToString(cal);
    }
}
