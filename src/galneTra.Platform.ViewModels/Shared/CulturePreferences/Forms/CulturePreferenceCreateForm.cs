/*
 * Create form for a culture preference that fills its name, country and currency from a
 * CultureInfo or from a country. Its properties are stored through the base model's Get and Set.
 */
namespace galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;

using galneTra.Platform.Standard.Culture;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

public record CulturePreferenceCreateForm : CulturePreferenceUpdateForm
{
    public CulturePreferenceCreateForm()
    {
    }

    public CulturePreferenceCreateForm(CultureInfo? culture)
    {
        // A null culture falls back to the current UI culture, so Get is never called on null.
        culture ??= CultureInfo.CurrentUICulture;

        (String name, Country country, Currency currency) = culture.Get();
        Name = name;
        Country = country;
        Currency = currency;
    }

    public CulturePreferenceCreateForm(Country country) : this(country.ToCulture())
    {
    }

    public String? Name { get => Get(nameof(Name), (String?)null); set => Set(value); }

    [Required(ErrorMessage = "The_field_is_required")]
    public Country Country { get => Get(nameof(Country), default(Country)); set => Set(value); }

    public Currency Currency { get => Get(nameof(Currency), default(Currency)); set => Set(value); }
}
