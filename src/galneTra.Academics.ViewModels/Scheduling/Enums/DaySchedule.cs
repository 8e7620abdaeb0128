/*
 * Holds one day's date, name and color, plus an observable list of its schedule events that starts
 * empty.
 */
using System.Collections.ObjectModel;

namespace galneTra.Academics.ViewModels.Scheduling.Enums;

public class DaySchedule
{
    public required string Name { get; set; }

    public required string Color { get; set; }

    public ObservableCollection<ScheduleEvent> ScheduleEvents { get; set; } = [];

    public DateTimeOffset ScheduleDate { get; set; }
}
