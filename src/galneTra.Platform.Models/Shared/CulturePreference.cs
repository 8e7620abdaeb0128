/*
 * Entity storing a culture's name, English name, country and currency, built either empty or from
 * a CultureInfo. Equals and the == and != operators compare only country and currency.
 */
using System.Globalization;
using System.Numerics;
using galneTra.Platform.Geo.Standard.Culture;

namespace galneTra.Platform.Models.Shared;

public class CulturePreference : RootEntity<CulturePreference>, IEqualityOperators<CulturePreference, CulturePreference, bool>
{

    /// <inheritdoc cref="CulturePreference"/>
    public CulturePreference() { }

    /// <inheritdoc cref="CulturePreference"/>
    public CulturePreference(CultureInfo culture)
    {
        // A null culture falls back to the current culture.
        culture ??= CultureInfo.CurrentCulture;
        Name = culture.Name;
        EnglishName = culture.EnglishName;
        var (country, currency) = culture.Get();
        Country = country;
        Currency = currency;
    }

    /// <summary>
    /// The culture representative name
    /// </summary>
    [Required]
    public string Name { get; set; }

    /// <summary>
    /// The english name
    /// </summary>
    public string EnglishName { get; set; }

    /// <inheritdoc cref="Culture.Country"/>
    [Required]
    public Country Country { get; set; }

    /// <inheritdoc cref="Culture.Currency"/>
    [Required]
    public Currency Currency { get; set; }

    /// <inheritdoc/>
    public override bool Equals(CulturePreference other)
    {
        // Uses the overloaded ==. A null other returns true there because both sides are null. A
        // non-null other calls Equals(null), which stops at this check, so the recursion ends.
        if (other == null)
        {
            return false;
        }

        return (Country == other.Country
             && Currency == other.Currency);
    }

    /// <summary>
    /// Two nulls are equal and one null is not; otherwise Equals decides, so preferences with
    /// different names but the same country and currency compare equal.
    /// </summary>
    public static bool operator == (CulturePreference left, CulturePreference right) 
        => left is null ? right is null : left.Equals(right);

    public static bool operator != (CulturePreference left, CulturePreference right) 
        => !(left == right);

}
