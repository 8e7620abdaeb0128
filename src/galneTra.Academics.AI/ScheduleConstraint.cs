/*
 * Holds one item to schedule with its preferred time, allowed weekdays and daily and weekly
 * durations, which AIService writes into its prompt.
 */
using galneTra.Platform.Standard.Models.Definition.Dates;
using System;

namespace galneTra.Academics.AI
{
    public record ScheduleConstraint<T>
    {
        public T Item { get; set; }
        public TimePreference Time { get; set; }
        public DayOfWeek[] Days { get; set; }
        public TimeSpan DurationPerDay { get; set; }
        public TimeSpan DurationPerWeek { get; set; }
    }
}
