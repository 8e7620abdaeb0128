/*
 * Create form for email preferences, sharing the update form's two flags.
 */
namespace galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms; 

public record CreateEmailPreferenceForm 
	: UpdateEmailPreferenceForm
{
}
