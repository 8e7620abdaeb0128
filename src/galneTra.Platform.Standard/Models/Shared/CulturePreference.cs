/*
 * Holds a language, country and currency choice. It is built from a CultureInfo, a Country or a
 * culture name, and each path resolves the culture into the three values through its Get
 * extension. Equality looks only at Country and Currency, so preferences with different Names but
 * the same country and currency compare equal.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Numerics;
using galneTra.Platform.Standard.Culture;

namespace galneTra.Platform.Standard.Models.Shared;

public class CulturePreference : RootEntity<CulturePreference>,
    IEqualityOperators<CulturePreference, CulturePreference, bool>
{
    public CulturePreference()
    {
    }

    public CulturePreference(CultureInfo? culture)
    {
        // A null culture falls back to the current UI culture rather than failing.
        culture ??= CultureInfo.CurrentUICulture;
        var (name, country, currency) = culture.Get();

        Name = name;
        Country = country;
        Currency = currency;
    }

    public CulturePreference(Country country) : this(country.ToCulture())
    {
    }

    public CulturePreference(string? cultureName)
    {
        // A null name becomes en-US, and bare "fr" and "en" widen to fr-FR and en-US. Any other
        // name goes to GetCultureInfo as given, which throws for an unknown culture.
        cultureName ??= "en-US";
        if (cultureName == "fr") cultureName = "fr-FR";
        if (cultureName == "en") cultureName = "en-US";

        var culture = CultureInfo.GetCultureInfo(cultureName);

        var (name, country, currency) = culture.Get();
        Name = name;
        Country = country;
        Currency = currency;
    }


    [Required(ErrorMessage = "The_field_is_required")]
    public string Name { get; set; } = null!;

    [Required(ErrorMessage = "The_field_is_required")]
    public Country Country { get; set; }

    [Required(ErrorMessage = "The_field_is_required")]
    public Currency Currency { get; set; }

    public override bool Equals(CulturePreference? other)
    {
        // Goes through the == operator below, which handles a null left side, so a null other
        // yields false.
        if (other == (CulturePreference?)null) return false;
        return Country == other.Country && Currency == other.Currency;
    }

    public static bool operator ==(CulturePreference? left, CulturePreference? right)
    {
        // Two nulls are equal, and null against non-null is not; otherwise Equals decides,
        // ignoring Name.
        if (left is null) return right is null;
        return left.Equals(right);
    }

    public static bool operator !=(CulturePreference? left, CulturePreference? right)
    {
        return !(left == right);
    }
}
