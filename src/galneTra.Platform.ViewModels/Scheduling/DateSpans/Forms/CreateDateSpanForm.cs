/*
 * Extends the updatable span fields with rule, school and staff identifiers; its RRule
 * auto-property hides the base RRule, so each holds its own value depending on the reference type
 * used.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;

public record CreateDateSpanForm : UpdateDateSpanForm
{
    /// <summary>
    /// RRule Id
    /// </summary>
    public Id RRuleId { get; set; }

    /// <summary>
    /// School Id
    /// </summary>
    public Id? SchoolId { get; set; }

    /// <summary>
    /// Staff Id
    /// </summary>
    public Id? StaffId { get; set; }

    public CreateRRuleForm RRule { get; set; }
}
