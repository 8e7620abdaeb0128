/*
 * Carries a culture preference update: a culture name, an optional English name, a country and a
 * currency. Each value is stored by name through the base model's Get and Set.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Culture;

namespace galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms; 

public record UpdateCulturePreferenceForm 
	: galneTra.Platform.Standard.Models.Model
{
	[Required]
	public string? Name 
	{
		get => Get<string?>(nameof(Name), null);
		set => Set(value, nameof(Name));
	}

	public string? EnglishName 
	{
		get => Get<string?>(nameof(EnglishName), null);
		set => Set(value, nameof(EnglishName));
	}

	/// <summary>
	/// An enum is never null, so Required always passes, even when Country is left at its default.
	/// </summary>
	[Required]
	public Country Country 
	{
		get => Get<Country>(nameof(Country), default);
		set => Set(value, nameof(Country));
	}

	[Required]
	public Currency Currency 
	{
		get => Get<Currency>(nameof(Currency), default);
		set => Set(value, nameof(Currency));
	}
}
