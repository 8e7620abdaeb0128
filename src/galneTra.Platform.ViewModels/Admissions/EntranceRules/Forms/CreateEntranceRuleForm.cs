/*
 * Declares a creation form that adds nothing and reuses every member of the update form.
 */
namespace galneTra.Platform.ViewModels.Admissions.EntranceRules.Forms;

public record CreateEntranceRuleForm : UpdateEntranceRuleForm
{
}
