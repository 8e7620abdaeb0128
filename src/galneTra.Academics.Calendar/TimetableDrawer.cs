/*
 * Lays out a week timetable grid and reports each piece through optional callbacks, in a fixed
 * order: columns, rows, day headers, time labels with spacers, the current-time line, then events.
 * Column 0 holds the time labels, and day columns are numbered from 1 by their position in
 * daysOfWeek. Row 0 is the header, and every minute after the earliest event start gets one row.
 */
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.Academics.Calendar;

public class TimetableDrawer(IList<DaySchedule> days)
{
    public void Draw(
        Action<double?>? onDrawColumn = null,
        Action<double?>? onDrawRow = null,
        Action<(DateTimeOffset dateTime, int index)>? onDrawHeader = null,
        Action<(TimeSpan timesItem, int colIdx, int startRow, int rowSpan)>? onDrawTimeItem = null,
        Action<(int colIdx, int rowSpan)>? onDrawTimeLine = null,
        Action<(int colIdx, int colSpan, int startRow, bool eventStarted)>? onDrawCurrentTimeLine = null,
        Action<(ScheduleEvent ev, int colIdx, int startRow, int rowSpan)>? onDrawEvent = null
    )
    {
        var events = days.SelectMany(x => x.ScheduleEvents).ToList();
        var daysOfWeek = events.Select(x => x.EventDate.DayOfWeek).Distinct().OrderBy(x => x.Index()).ToList();
        // First and Min throw on an empty sequence, so at least one event is required.
        var firstDayOfWeek = daysOfWeek.First();
        var lastDayOfWeek = daysOfWeek.Last();
        // Header dates count forward from this date, one day per column.
        var firstEvDate = events.Min(x => x.EventDate).Date;
        
        // Rebuilds the list from every Index value between the first and last day, so a weekday
        // with no events still gets a column; events on Monday and Thursday give four columns.
        daysOfWeek = Enumerable.Range(firstDayOfWeek.Index(), lastDayOfWeek.Index() - firstDayOfWeek.Index() + 1)
                               .Select(x => DateTimeExtensions.FromIndex(DayOfWeek.Sunday, x))
                               .ToList();
        
        onDrawColumn?.Invoke(60);

        onDrawRow?.Invoke(40);

        foreach (var dayOfWeek in daysOfWeek)
        {
            onDrawColumn?.Invoke(null);

            var evDate = firstEvDate.AddDays(daysOfWeek.IndexOf(dayOfWeek));
            // The header index is the 1-based column number.
            onDrawHeader?.Invoke((evDate, daysOfWeek.IndexOf(dayOfWeek) + 1));
        }


        var timeStep = new TimeSpan(0, 30, 0);
        var rowsPerMinute = 1u;
        // One row per minute over 30-minute slots gives 30 rows per slot.
        var timesStepCount = (uint)(timeStep.TotalMinutes * rowsPerMinute);
        var rowWidth = 1.2;

        var startTime = events.Min(x => x.StartAt);
        var endTime = events.Max(x => x.EndsAt);

        // Event rows are offsets from this minute count; an 08:00 start gives 480.
        var startRow = startTime.TotalMinutes * rowsPerMinute;

        // Rounding up keeps a trailing partial slot: 08:00 to 09:45 yields four slots (08:00
        // through 09:30).
        var times = Enumerable.Range(0, (int)Math.Ceiling((endTime - startTime) / timeStep))
                              .Select(x => startTime + (timeStep * x))
                              .ToList();

        // Four slots create 120 rows of width 1.2.
        for (var i = 0; i < times.Count * timesStepCount; i++)
        {
            onDrawRow?.Invoke(rowWidth);
        }

        var fromRow = 1u;

        foreach (var timesItem in times)
        {
            // The label spans its 30 rows, starting at rows 1, 31, 61 and so on.
            onDrawTimeItem?.Invoke((timesItem, 0, (int)fromRow, (int)timesStepCount));

            // event spacers
            foreach (var dayOfWeek in daysOfWeek)
            {
                // The spacer is skipped only when an event strictly spans the slot start, so an
                // event beginning exactly at the slot still gets one.
                var hasEvents = events.Any(x => x.EventDate.DayOfWeek == dayOfWeek
                                                && x.StartAt < timesItem
                                                && x.EndsAt > timesItem);

                if (!hasEvents)
                    onDrawTimeLine?.Invoke((daysOfWeek.IndexOf(dayOfWeek) + 1, (int)fromRow));
            }

            fromRow += timesStepCount;
        }

        // time line
        var timeNow = DateTime.Now.TimeOfDay;
        // The current time is local; at 09:15 with an 08:00 start, this gives row 76.
        var nowRow = (int)((timeNow.TotalMinutes * rowsPerMinute) - startRow + 1);

        if (timeNow > startTime && timeNow < endTime && daysOfWeek.Contains(DateTime.Today.DayOfWeek))
        {
            var today = DateTime.Today.DayOfWeek;

            // This counts the columns from the first day through today; Monday to Wednesday gives
            // 3. Drawn from column 0, it covers the time column and the days before today.
            var colSpan = Math.Max(1, Math.Abs(DateTimeExtensions.Index(today) - DateTimeExtensions.Index(firstDayOfWeek) + 1));
            
            onDrawCurrentTimeLine?.Invoke((0, colSpan, nowRow, false));
            
            // A today event marks only today's cell with eventStarted true. Otherwise the line
            // runs from today's column to the last column.
            if (events.Any(x => x.EventDate.Date == DateTime.Today))
            {
                onDrawCurrentTimeLine?.Invoke((daysOfWeek.IndexOf(today) + 1, 1, nowRow, true));
            }
            else
            {
                onDrawCurrentTimeLine?.Invoke(((daysOfWeek.IndexOf(today) + 1), Math.Abs(daysOfWeek.Count - daysOfWeek.IndexOf(today)), nowRow, false));
            }

            if (today != lastDayOfWeek)
                onDrawCurrentTimeLine?.Invoke((daysOfWeek.IndexOf(today) + 2 , Math.Abs(daysOfWeek.Count - daysOfWeek.IndexOf(today) - 1), nowRow, false));
        }

        // draw events
        foreach (var dayOfWeek in daysOfWeek)
        {
            // Only the first DaySchedule matching each weekday is drawn.
            var scheduleDay = days.FirstOrDefault(x => x.ScheduleDate.DayOfWeek == dayOfWeek);
            var evs = scheduleDay?.ScheduleEvents.ToList() ?? [];

            var colIdx = daysOfWeek.IndexOf(dayOfWeek) + 1;

            foreach (var ev in evs)
            {
                // A 09:00 to 10:30 event with an 08:00 start spans rows 61 to 151, a rowSpan of
                // 90.
                var eventStartRow = (uint)(ev.StartAt.TotalMinutes * rowsPerMinute - startRow + 1);
                var eventEndRow = (uint)(ev.EndsAt.TotalMinutes * rowsPerMinute - startRow + 1);
                var rowSpan = eventEndRow - eventStartRow;

                onDrawEvent?.Invoke((ev, colIdx, (int)eventStartRow, (int)rowSpan));
            }
        }
    }
}
