/*
 * Create form for culture preferences, with the same fields and validation as the update form.
 */
namespace galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms; 

public record CreateCulturePreferenceForm 
	: UpdateCulturePreferenceForm
{
}
