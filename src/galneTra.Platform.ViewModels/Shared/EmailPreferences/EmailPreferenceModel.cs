/*
 * Email preference read model, identical in members to its create form.
 */
namespace galneTra.Platform.ViewModels.Shared.EmailPreferences;

using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;

public record EmailPreferenceModel : EmailPreferenceCreateForm
{
}
