/*
 * Builds a one-event iCalendar document whose event repeats on Mondays, then serializes it to text
 * with Ical.Net's serializer. The static sample method works on its own and never reads the logger
 * that the constructor stores.
 */
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Ical.Net.Serialization;
using Microsoft.Extensions.Logging;


namespace galneTra.Platform.Calendar;


public class CalendarService
{
    private readonly ILogger<CalendarService> _logger;
    public CalendarService(ILogger<CalendarService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Takes no input and returns nothing. The event start is the current UTC instant converted to
    /// local time, so each run produces a different start.
    /// </summary>
    public static void Test()
    {
        // Define the start and end times in UTC
        var utcStart = DateTimeOffset.UtcNow;
        var utcEnd = utcStart.AddHours(1);

        // Define the weekly recurrence rule
        var rrule = new RecurrencePattern(FrequencyType.Daily, 1)
        {
            // Repeat for 5 times
            Count = 5,

            // Repeat weekly
            Frequency = FrequencyType.Weekly,

            // Repeat every 2 weeks
            Interval = 2,

            // On Mondays
            ByDay = [new(DayOfWeek.Monday)]
        };

        // Create the calendar event with recurrence rule
        var evt = new CalendarEvent
        {
            // Set the start and end times of the event in local time
            Start = new CalDateTime(utcStart.LocalDateTime),
            End = new CalDateTime(utcEnd.LocalDateTime),

            // Set the recurrence rule for the event
            RecurrenceRules = [rrule],
            Duration = TimeSpan.FromHours(2),
            DtStart = new CalDateTime(utcStart.LocalDateTime)
        };

        // Add the event to the calendar
        var calendar = new Ical.Net.Calendar();
        calendar.Events.Add(evt);

        // Serialize the calendar to a string
        var serializer = new CalendarSerializer();
        // The whole calendar, recurrence rule included, becomes iCalendar text.
        var ics = serializer.SerializeToString(calendar);
    }
}
