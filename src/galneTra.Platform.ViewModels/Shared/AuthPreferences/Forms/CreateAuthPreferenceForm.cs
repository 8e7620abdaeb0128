/*
 * Create form for sign-in preferences, identical to the update form.
 */
namespace galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;

public record CreateAuthPreferenceForm 
	: UpdateAuthPreferenceForm
{
}
