/*
 * Declares an update form with no members beyond those inherited from Model.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Admissions.EntranceRules.Forms;

public record UpdateEntranceRuleForm : Model
{
}
