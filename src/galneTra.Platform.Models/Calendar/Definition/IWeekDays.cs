/*
 * Declares one on/off flag per weekday, so a type can mark which days of the week it covers;
 * TimeRange implements it.
 */
namespace galneTra.Platform.Models.Calendar.Definition;

public interface IWeekDays
{
    bool OnMonday { get; set; }
    bool OnTuesday { get; set; }
    bool OnWednesday { get; set; }
    bool OnThursday { get; set; }
    bool OnFriday { get; set; }
    bool OnSaturday { get; set; }
    bool OnSunday { get; set; }
}
