/*
 * Describes staff availability: whether a slot is open or blocked, its day-time, a set of
 * recurrence rules, and optional limits on time load per week and per day.
 */
using System;
using System.Collections.Generic;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Academics.Models.Schedules
{
    public class Availability : RootEntity<Availability>
    {
        public bool IsAvailable
        {
            get; set;
        }

        public DayTime DayTime
        {
            get; set;
        }

        /// <summary>
        /// Starts as an empty set, so rules can be added to a new instance without a null check.
        /// </summary>
        public virtual ICollection<RRule> RRules
        {
            get; set;
        } = new HashSet<RRule>();

        public TimeSpan? TimeLoad
        {
            get; set;
        }

        public TimeSpan? MaxHoursPerWeek //maximum time-load per week. The week is defined by the track hours
        {
            get; set;
        }

        public TimeSpan? MaxHoursPerDay
        {
            get; set;
        }
    }
}
