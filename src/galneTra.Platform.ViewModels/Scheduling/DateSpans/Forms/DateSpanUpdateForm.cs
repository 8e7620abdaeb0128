using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using System.Linq.Expressions;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms
{
    /// <summary>
    /// View model used when an existing date span is updated.
    /// Represents the client-submitted form containing updated values.
    /// </summary>
    public record DateSpanUpdateForm : Model
    {
        #region Properties

        /// <summary>
        /// The new name assigned to the selected date span.
        /// Used when the resource requires a display name such as a room,
        /// a vehicle, a working shift, or anything else modeled as a date span.
        /// </summary>
        public string? Name
        {
            // The property is declared nullable while the getter reads a non-nullable string, so a
            // null may come back under either form.
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// A new description explaining the purpose of the selected date span,
        /// including information about how occurrences are scheduled.
        /// </summary>
        public string? Description
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The recurrence rule (RRULE) associated with the selected date span.
        /// Defines how occurrences of the date span repeat over time.
        /// </summary>
        public RRuleUpdateForm? RRule
        {
            // This value sits in the base model store. The create form's RRule is a different
            // member, so which one is read depends on the static type.
            get => Get<RRuleUpdateForm?>();
            set => Set(value);
        } 
        #endregion
    }
}
