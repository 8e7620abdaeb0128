using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms
{
    /// <summary>
    /// Represents the data sent from the client when creating a new date span.
    /// Used to transfer user input to the server where validation is performed.
    /// </summary>
    public record DateSpanCreateForm : DateSpanUpdateForm
    {
        #region Private Fields

        /// <summary>
        /// Not nullable, unlike the organization and staff ids, so a date span always carries a
        /// rule id value.
        /// </summary>
        Id rruleId;
        Id? organizationId;
        Id? staffId;
        /// <summary>
        /// Kept in a plain field rather than the base Get and Set store, so it bypasses whatever
        /// the base model does on Set.
        /// </summary>
        RRuleCreateForm? rrule;
        #endregion
        #region Properties

        /// <summary>
        /// The unique identifier of the recurrence rule (RRULE)
        /// associated with this date span.
        /// </summary>
        public Id RRuleId { get => rruleId; set => rruleId = value; }

        /// <summary>
        /// Unique identifier of the organization associated with this date span.
        /// </summary>
        public Id? OrganizationId { get => organizationId; set => organizationId = value; }

        /// <summary>
        /// Unique identifier of the staff  associated with this date span.
        /// </summary>
        public Id? StaffId { get => staffId; set => staffId = value; }

        /// <summary>
        /// Defines the recurrence rule (RRULE) for this date span.
        /// Used to calculate one or more relative date-time occurrences.
        /// </summary>
        public RRuleCreateForm? RRule { get => rrule; set => rrule = value; }
        #endregion
    }
}
