/*
 * Carries sign-in preference updates: linked Facebook and Google ids and two image strings. Each
 * is stored by name through the base model and is null when unset.
 */
namespace galneTra.Platform.ViewModels.Shared.AuthPreferences.Forms;

public record UpdateAuthPreferenceForm 
	: galneTra.Platform.Standard.Models.Model
{
	public string? FacebookId 
	{
		get => Get<string?>(nameof(FacebookId), null);
		set => Set(value, nameof(FacebookId));
	}

	public string? GoogleId 
	{
		get => Get<string?>(nameof(GoogleId), null);
		set => Set(value, nameof(GoogleId));
	}

	public string? Thumbnail 
	{
		get => Get<string?>(nameof(Thumbnail), null);
		set => Set(value, nameof(Thumbnail));
	}

	public string? Picture 
	{
		get => Get<string?>(nameof(Picture), null);
		set => Set(value, nameof(Picture));
	}
}
