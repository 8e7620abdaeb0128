/*
 * Extends the availability update form with its own RRules list of create-rule forms, which hides
 * the inherited list of update-rule forms, so each instance carries both collections. Text output,
 * hashing and equality each start from the base type's result and then add this list.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Academics.ViewModels.Scheduling.Availabilities.Forms
{
    public record AvailabilityCreateForm
    : AvailabilityUpdateForm, IEquatable<AvailabilityCreateForm>
    {
        #region Public Properties

        public ObservableCollection<RRuleCreateForm> RRules { get; set; } = [];

        #endregion

        #region Overrides

        public override string ToString()
        {
            StringBuilder builder = new();
            builder.Append($"AvailabilityCreateForm");
            builder.Append($" {{ ");
            // The space before the closing brace is added only when PrintMembers reports that it
            // wrote something.
            if (PrintMembers(builder)) builder.Append(' ');
            builder.Append('}');
            return builder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // Base members come first, including the inherited update-rule list, so the RRules
            // name appears once for each collection; interpolating a collection prints its type
            // name, not its items.
            if (base.PrintMembers(builder)) builder.Append($", ");
            builder.Append($"{nameof(RRules)} = {RRules}");
            return true;
        }

        public override int GetHashCode() =>
            base.GetHashCode() * -1521134295 +
            EqualityComparer<ObservableCollection<RRuleCreateForm>>.
                Default.GetHashCode(RRules);

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a reference match is enough on its own; otherwise
        /// both base equality and the same RRules instance are needed, because the default comparer
        /// compares ObservableCollection by reference.
        /// </summary>
        public virtual bool Equals(AvailabilityCreateForm? other) =>
            ReferenceEquals(this, other)
                || base.Equals(other) &&
                EqualityComparer<ObservableCollection<RRuleCreateForm>>.
                    Default.Equals(RRules, other.RRules);

        #endregion
    }
}
