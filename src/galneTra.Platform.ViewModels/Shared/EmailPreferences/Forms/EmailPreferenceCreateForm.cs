/*
 * Create form for email preferences, identical in members to the update form.
 */
namespace galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;

public record EmailPreferenceCreateForm : EmailPreferenceUpdateForm
{
}
