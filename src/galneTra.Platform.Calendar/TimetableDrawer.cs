/*
 * Turns a list of day schedules into grid instructions sent through optional callbacks, always in
 * a fixed order: sizes and headers, then half-hour labels with free-slot lines, then the
 * current-time marker, then lesson cells. Rows are minute-based at one row per minute. Row 0 is
 * the header row, and row 1 is the earliest lesson start. Column 0 holds the time labels, and day
 * columns follow it from index 1.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;


namespace galneTra.Platform.Calendar;


/// <summary>
/// Keeps the caller's list as given. Draw recomputes everything from it on each call.
/// </summary>
public class TimetableDrawer(IList<DaySchedule> days)
{
    private readonly IList<DaySchedule> _days = days;

    public void Draw(
        Action<double?>? onDrawColumn = null,
        Action<double?>? onDrawRow = null,
        Action<(DayOfWeek day, int index)>? onDrawHeader = null,
        Action<(TimeSpan timeSpan, int columnIndex, int rowIndex, int rowSpan)>? onDrawTimeItem = null,
        Action<(int colIndex, int rowIndex)>? onDrawTimeLine = null,
        Action<(int colIndex, int colSpan, int rowIndex)>? onDrawCurrentTimeLine = null,
        Action<(ScheduleEvent evt, int columnIndex, int rowIndex, int rowSpan)>? onDrawEvent = null)
    {
        // The day range and time range both come from this flattened list, so an empty list makes
        // First and Min throw.
        var events = _days.SelectMany(x => x.ScheduleEvents).ToList();

        var distinctDaysOfWeek = events
            .Select(x => x.EventDate.DayOfWeek)
            .Distinct()
            .OrderBy(x => x.Index())
            .ToList();
        var firstDayOfWeek = distinctDaysOfWeek.First();
        var lastDayOfWeek = distinctDaysOfWeek.Last();
        // Every Index value from the first used day through the last becomes a column, so a
        // weekday without lessons that lies between two used days still gets one.
        var daysOfWeek = Enumerable.Range(
            firstDayOfWeek.Index(),
            lastDayOfWeek.Index() - firstDayOfWeek.Index() + 1)
            .Select(x => DateTimeExtensions.FromIndex(DayOfWeek.Sunday, x))
            .ToList();

        // Column 0 has width 60 and row 0 has height 40. Each day column is reported with null,
        // which leaves its width to the callback.
        onDrawColumn?.Invoke(60);
        onDrawRow?.Invoke(40);

        foreach (var dayOfWeek in daysOfWeek)
        {
            onDrawColumn?.Invoke(null);
            onDrawHeader?.Invoke((dayOfWeek, daysOfWeek.IndexOf(dayOfWeek) + 1));
        }

        var timeStep = TimeSpan.FromMinutes(30);
        var rowsPerMinute = 1u;
        // 30 minutes at one row per minute gives 30 rows per label.
        var rowsPerStep = (uint)(timeStep.TotalMinutes * rowsPerMinute);

        const double defaultRowHeight = 1.2;

        var startTime = events.Min(x => x.StartAt);
        var endTime = events.Max(x => x.EndsAt);

        // Subtracting this minute count and adding 1 maps a time of day to a grid row. For
        // example, with an earliest start of 08:00 (480 minutes), 08:30 lands on row 31.
        var startRow = startTime.TotalMinutes * rowsPerMinute;

        // The label count is the number of half-hours rounded up. For example, 08:00 to 10:15
        // gives five labels, 08:00 through 10:00, and 150 rows.
        var timeItems = Enumerable.Range(0, (int)Math.Ceiling((endTime - startTime) / timeStep)).Select(x => startTime + timeStep * x).ToList();

        for (var i = 0; i < timeItems.Count * rowsPerStep; i++)
        {
            onDrawRow?.Invoke(defaultRowHeight);
        }

        var rowPos = 1u;
        foreach (var timesItem in timeItems)
        {
            onDrawTimeItem?.Invoke((timesItem, 0, (int)rowPos, (int)rowsPerStep));
            
            foreach (var dayOfWeek in daysOfWeek)
            {
                // A line is reported unless a lesson that day strictly spans the label time. A
                // lesson starting or ending exactly on it still leaves the line.
                if (!events.Any(x => x.EventDate.DayOfWeek == dayOfWeek && x.StartAt < timesItem && x.EndsAt > timesItem))
                    onDrawTimeLine?.Invoke((daysOfWeek.IndexOf(dayOfWeek) + 1, (int)rowPos));
            }

            rowPos += rowsPerStep;
        }

        var now = DateTime.Now;
        var nowTimeSpan = now.TimeOfDay;
        var currentRowPos = (int)(nowTimeSpan.TotalMinutes * rowsPerMinute - startRow + 1);

        // The marker comes in up to three pieces: from column 0 across the days up to today,
        // today's column alone when it has lessons, and the columns after today.
        if (nowTimeSpan > startTime && nowTimeSpan < endTime && daysOfWeek.Contains(DateTime.Today.DayOfWeek))
        {
            var currentDayOfWeek = DateTime.Today.DayOfWeek;
            onDrawCurrentTimeLine?.Invoke((0, currentDayOfWeek.Index() - firstDayOfWeek.Index() + 1, currentRowPos));
            if (events.Any(x => x.EventDate.DayOfWeek == currentDayOfWeek))
                onDrawCurrentTimeLine?.Invoke((daysOfWeek.IndexOf(currentDayOfWeek) + 1, 1, currentRowPos));
            if (currentDayOfWeek != lastDayOfWeek)
                onDrawCurrentTimeLine?.Invoke((daysOfWeek.IndexOf(currentDayOfWeek) + 2, daysOfWeek.Count - daysOfWeek.IndexOf(currentDayOfWeek) - 1, currentRowPos));
        }

        foreach (var dayOfWeek in daysOfWeek)
        {
            // Only the first schedule for each weekday supplies cells.
            var day = _days.FirstOrDefault(x => x.ScheduleDate.DayOfWeek == dayOfWeek)?.ScheduleEvents.ToList() ?? [];
            var colPos = daysOfWeek.IndexOf(dayOfWeek) + 1;
            foreach (var scheduleEvent in day)
            {
                // For example, with a start row of 480, a lesson from 09:00 to 10:30 covers rows
                // 61 to 151, a span of 90.
                var rowPosStartInt = (uint)(scheduleEvent.StartAt.TotalMinutes * rowsPerMinute - startRow + 1);
                var rowPosEndInt = (uint)(scheduleEvent.EndsAt.TotalMinutes * rowsPerMinute - startRow + 1);
                var rowSpan = rowPosEndInt - rowPosStartInt;
                onDrawEvent?.Invoke((scheduleEvent, colPos, (int)rowPosStartInt, (int)rowSpan));
            }
        }
    }
}
