/*
 * Extends the date span create form with display-only organization and staff names and a
 * recurrence rule model.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using galneTra.Platform.ViewModels.Scheduling.RRules;

namespace galneTra.Platform.ViewModels.Scheduling.DateSpans
{
    public record DateSpanModel : DateSpanCreateForm
    {
        #region Derived Properties

        public string? OrganizationName { get; set; }
        public string? StaffName { get; set; }
        /// <summary>
        /// Hides the inherited form-typed RRule with a plain auto-property of type RRuleModel.
        /// </summary>
        public RRuleModel? RRule { get; set; }
        #endregion
    }
}
