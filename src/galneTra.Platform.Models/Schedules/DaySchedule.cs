/*
 * Groups one calendar day's events under a name, an optional colour and a date; the
 * ObservableCollection starts empty and raises change notifications when events are added or
 * removed.
 */
using System;
using System.Collections.ObjectModel;

namespace galneTra.Platform.Models.Schedules;

public class DaySchedule
{
    public string Name
    {
        get; set;
    } = null!;

    public string? Color
    {
        get; set;
    }

    public ObservableCollection<ScheduleEvent> ScheduleEvents
    {
        get;
        set;
    } = new ObservableCollection<ScheduleEvent>();

    public DateTimeOffset ScheduleDate
    {
        get; set;
    }
}
