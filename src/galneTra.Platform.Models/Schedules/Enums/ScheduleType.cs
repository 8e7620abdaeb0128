/*
 * Chooses the shape of a schedule. Weekly is 0 and so is the default; Daily is 1.
 */
namespace galneTra.Platform.Models.Schedules.Enums;
public enum ScheduleType
{
    /// <summary>
    /// Creates a sequence of days during a given weeks.
    /// </summary>
    Weekly,
    /// <summary>
    /// Creates a one time event
    /// </summary>
    Daily
}
