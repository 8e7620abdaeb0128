/*
 * Carries the two email opt-in flags. Each reads false until it is assigned through the base
 * model's Set.
 */
namespace galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms; 

public record UpdateEmailPreferenceForm 
	: galneTra.Platform.Standard.Models.Model
{
	public bool Newsletters
	{
		get => Get<bool>(nameof(Newsletters), false);
		set => Set(value, nameof(Newsletters));
	}

	public bool SoftwareUpdates
	{
		get => Get<bool>(nameof(SoftwareUpdates), false);
		set => Set(value, nameof(SoftwareUpdates));
	}
}
