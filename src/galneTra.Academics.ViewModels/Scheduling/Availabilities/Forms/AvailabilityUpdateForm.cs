/*
 * Holds the editable fields of an availability: a flag, a DayTime, a nullable time load, nullable
 * TimeSpan limits named per week, day and term, and a list of recurrence-rule update forms. The
 * scalar properties read and write through the inherited Get and Set, with each getter passing its
 * own name and a fallback. RRules is a plain auto-property instead. ToString, PrintMembers,
 * GetHashCode and Equals each start from the base result and add this type's part.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Academics.ViewModels.Scheduling.Availabilities.Forms
{
    public record AvailabilityUpdateForm
    : Model, IEquatable<AvailabilityUpdateForm>
    {
        #region Public Properties

        public bool IsAvailable
        {
            // The fallback here is false, while DayTime falls back to default(DayTime) and the
            // TimeSpan? properties fall back to null.
            get => Get<bool>(nameof(IsAvailable), false);
            set => Set(value);
        }

        public DayTime DayTime
        {
            get => Get<DayTime>(nameof(DayTime), default);
            set => Set(value);
        }

        public TimeSpan? TimeLoad
        {
            get => Get<TimeSpan?>(nameof(TimeLoad), null);
            set => Set(value);
        }

        public TimeSpan? MaxHoursPerWeek
        {
            get => Get<TimeSpan?>(nameof(MaxHoursPerWeek), null);
            set => Set(value);
        }

        public TimeSpan? MaxHoursPerDay
        {
            get => Get<TimeSpan?>(nameof(MaxHoursPerDay), null);
            set => Set(value);
        }

        public TimeSpan? MaxHoursPerTerm
        {
            get => Get<TimeSpan?>(nameof(MaxHoursPerTerm), null);
            set => Set(value);
        }

        /// <summary>
        /// Not routed through Get/Set, so each instance starts with its own empty collection.
        /// </summary>
        public ObservableCollection<RRuleUpdateForm> RRules { get; set; } = [];

        #endregion

        #region Overrides

        public override string ToString()
        {
            StringBuilder builder = new();
            builder.Append($"AvailabilityUpdateForm");
            builder.Append($" {{ ");
            if (PrintMembers(builder)) builder.Append(' ');
            builder.Append('}');
            return builder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder)) builder.Append($", ");
            builder.Append($"{nameof(IsAvailable)} = {IsAvailable}");
            builder.Append($", {nameof(DayTime)} = {DayTime}");
            builder.Append($", {nameof(TimeLoad)} = {TimeLoad}");
            builder.Append($", {nameof(MaxHoursPerWeek)} = {MaxHoursPerWeek}");
            builder.Append($", {nameof(MaxHoursPerDay)} = {MaxHoursPerDay}");
            builder.Append($", {nameof(MaxHoursPerTerm)} = {MaxHoursPerTerm}");
            // Interpolating the collection yields its type name rather than the rule entries.
            builder.Append($", {nameof(RRules)} = {RRules}");
            return true;
        }

        /// <summary>
        /// Multiplies the base hash by a fixed constant and adds the RRules hash, which the default
        /// comparer takes from the collection instance, not from its items.
        /// </summary>
        public override int GetHashCode() =>
            base.GetHashCode() * -1521134295 +
            EqualityComparer<ObservableCollection<RRuleUpdateForm>>.
                Default.GetHashCode(RRules);

        /// <summary>
        /// The Get/Set-backed properties count only through base.Equals, and beyond that the two
        /// forms must share the very same RRules collection, because the default comparer compares
        /// it by reference.
        /// </summary>
        public virtual bool Equals(AvailabilityUpdateForm? other) =>
            ReferenceEquals(this, other)
                || base.Equals(other) &&
                EqualityComparer<ObservableCollection<RRuleUpdateForm>>.
                    Default.Equals(RRules, other.RRules);

        #endregion
    }
}
