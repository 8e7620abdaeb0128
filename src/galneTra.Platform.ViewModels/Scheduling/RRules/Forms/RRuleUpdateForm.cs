using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Scheduling.RRules.Forms
{
    /// <summary>
    /// View model used when an existing recurrence rule (RRULE) is updated.
    /// Contains the same properties as the create form.
    /// </summary>
    public record RRuleUpdateForm : Model
    {
        /// <summary>
        /// First valid occurrence of the recurrence rule.
        /// Marks the lower inclusive date boundary for all generated occurrences.
        /// </summary>
        public DateTime? StartOn
        {
            get => Get<DateTime?>();
            set => Set(value);
        }

        /// <summary>
        /// Last valid occurrence of the recurrence rule.
        /// Marks the upper inclusive date boundary for all generated occurrences.
        /// </summary>
        public DateTime? EndsOn
        {
            get => Get<DateTime?>();
            set => Set(value);
        }

        /// <summary>
        /// Start time of individual occurrences on the specified date within Scheduling (SCEDL).
        /// </summary>
        public DateTime? StartAt
        {
            get => Get<DateTime?>();
            set => Set(value);
        }

        /// <summary>
        /// End time of individual occurrences on the specified date within Scheduling (SCEDL).
        /// </summary>
        public DateTime? EndsAt
        {
            get => Get<DateTime?>();
            set => Set(value);
        }

        /// <summary>
        /// Human-readable description used to label or explain the purpose of the recurring time.
        /// </summary>
        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Frequency at which the recurrence repeats.
        /// Determines the base pattern (e.g., daily, weekly, monthly).
        /// </summary>
        public TimeInterval Freq
        {
            // A non-nullable enum, so an unset value reads as the enum's default member rather
            // than null.
            get => Get<TimeInterval>();
            set => Set(value);
        }

        /// <summary>
        /// Defines how often the recurrence occurs, based on the frequency.
        ///
        /// Examples:
        /// - 1 → every time unit
        /// - 2 → every other time unit
        /// - 3 → every third time unit
        /// </summary>
        public int? Interval
        {
            // Nullable, so a missing value is distinct from any number and callers must choose
            // their own fallback.
            get => Get<int?>();
            set => Set(value);
        }

        /// <summary>
        /// Maximum number of allowed occurrences of the recurring rule.
        /// Limits the total count of generated occurrences.
        /// </summary>
        public int? Count
        {
            // Nullable like Interval; null means no cap on occurrences rather than zero.
            get => Get<int?>();
            set => Set(value);
        }

        /// <summary>
        /// A collection of enumerated values indicating on which weekdays
        /// the recurring rule can occur.
        /// </summary>
        public ObservableCollection<DayOfWeek> ByDay
        {
            // The getter passes a new empty collection as the default, so readers get an empty
            // collection rather than null when nothing was set.
            get => Get(nameof(ByDay), new ObservableCollection<DayOfWeek>());
            set => Set(value);
        }

        /// <summary>
        /// A collection of months of the year in which the recurring rule
        /// is allowed to occur.
        /// </summary>
        public ObservableCollection<MonthOfYear> ByMonth
        {
            // Same default as ByDay: an unset value reads as an empty collection, not null.
            get => Get(nameof(ByMonth), new ObservableCollection<MonthOfYear>());
            set => Set(value);
        }

        /// <summary>
        /// A collection of days of the month on which the recurring rule
        /// may occur.
        /// </summary>
        public ObservableCollection<int> ByMonthDay
        {
            // Holds plain ints with no range check here, so any bounds on the day number must be
            // enforced elsewhere.
            get => Get(nameof(ByMonthDay), new ObservableCollection<int>());
            set => Set(value);
        }


        /// <summary>
        /// A collection of dates when the event should not occur.
        /// </summary>
        public ObservableCollection<DateTimeOffset> ExDate
        {
            // Holds DateTimeOffset values while StartOn and EndsOn are DateTime, so comparing them
            // needs an explicit offset or kind.
            get => Get(nameof(ExDate), new ObservableCollection<DateTimeOffset>());
            set => Set(value);
        }
    }
}
