/*
 * Maps between CultureInfo and the Country and Currency enums through the CultureAttribute and
 * CurrencyAttribute on enum members, which Get<TAttribute> reads by reflection. A culture is
 * turned into a country by scanning every Country member for a matching language tag, with USA as
 * the fallback. A country is turned back into a CultureInfo built from its tag, with en-US as the
 * last resort. Currency, region, names and codes all come from the same attributes, and display
 * names follow the UI language.
 */
using Humanizer;
using System.Globalization;
using System.Reflection;

namespace galneTra.Platform.Standard.Culture;

public static class CultureExtensions
{
    /// <summary>
    /// The currency comes from the resolved country, so an unmatched culture reports USA and its
    /// currency alongside its own name.
    /// </summary>
    public static (string IetfLanguageTag, Country Code, Currency Currency) Get(this CultureInfo culture)
    {
        var country = culture.GetCountry();

        return (culture.Name, country, country.Currency());
    }

    /// <summary>
    /// The same for the current culture.
    /// </summary>
    public static (string IetfLanguageTag, Country Code, Currency Currency) Get() => CultureInfo.CurrentCulture.Get();

    /// <summary>
    /// Only the two-letter language is checked, so every French culture, whatever its region, maps
    /// to French and all others to English.
    /// </summary>
    public static SupportedLanguage Language(this CultureInfo culture) => culture.TwoLetterISOLanguageName switch
    {
        "fr" => SupportedLanguage.French,
        _ => SupportedLanguage.English
    };

    public static Country GetCountry(this CultureInfo culture)
    {
        // Matching uses the whole tag, not just its language part, so a neutral culture such as
        // "fr" matches only a member whose tag is exactly "fr". Members without a CultureAttribute
        // are skipped through the null-conditional.
        var country = Enum.GetValues(typeof(Country))
                          .Cast<Country>()
                          .FirstOrDefault(c =>
                          {
                              var countryCulture = c.Culture();

                              return string.Equals(countryCulture?.IetfLanguageTag, culture.Name, StringComparison.CurrentCultureIgnoreCase);
                          });

        // Default is what FirstOrDefault gives when nothing matches, so an unlisted culture such as "de-DE"
        // resolves to USA.
        if (country == Country.Default)
            country = Country.USA; // Most used culture.

        return country;
    }

    public static Currency GetCurrency(this CultureInfo culture)
    {
        var country = culture.GetCountry();

        return country.Currency();
    }

    /// <summary>
    /// Scans every Country member on each call and can yield several countries that share one
    /// currency.
    /// </summary>
    public static IEnumerable<Country> Countries(Currency currency) => Enum.GetValues(typeof(Country))
                 .Cast<Country>()
                 .Where(c => c.Currency() == currency);

    public static Currency Currency(this Country country) => country.Culture().Currency;

    public static CultureRegion Region(this Country country) => country.Culture().Region;

    public static string? Name(this Currency currency) => currency.Get<CurrencyAttribute>()?.Name;

    /// <summary>
    /// Returns the member name lowercased with the invariant culture, so a member named Xyz gives
    /// "xyz".
    /// </summary>
    public static string Iso421(this Currency currency) => currency.ToString().ToLowerInvariant();

    public static string? Symbol(this Currency currency) => currency.Get<CurrencyAttribute>()?.Symbol;

    /// <summary>
    /// C2 uses the culture's currency symbol and grouping with exactly two decimals: 1234.5m with
    /// en-US gives "$1,234.50".
    /// </summary>
    public static string ToCurrency(this decimal value, CultureInfo culture) => value.ToString("C2", culture);

    public static CultureInfo ToCulture(this Country? country) => (country ?? Country.USA).ToCulture();

    public static CultureInfo ToCulture(this Country country)
    {
        // Default maps to the current UI culture, and a member without an attribute uses
        // Lang.Culture's name. A tag the runtime cannot build throws CultureNotFoundException,
        // which is caught below to fall back to en-US.
        try
        {
            return country == Country.Default ? CultureInfo.CurrentUICulture : new CultureInfo(country.Get<CultureAttribute>()?.IetfLanguageTag ?? Lang.Culture.Name);
        }
        catch
        {
            return new CultureInfo("en-US");
        }
    }

    public static string? CountryName(this Country country)
    {
        var attribute = country.Get<CultureAttribute>();

        if (attribute == null) return null;

        return CountryName(attribute);
    }

    /// <summary>
    /// A null country and a member without an attribute both give null.
    /// </summary>
    public static string? CountryName(this Country? country)
    {
        if (country == null) return null;

        var attribute = country.Value.Get<CultureAttribute>();

        if (attribute == null) return null;

        return CountryName(attribute);
    }

    public static string? CountryCode(this Country country) => country.Get<CultureAttribute>()?.NumericCode;

    public static string? CountryCode(this Country? country) => country?.Get<CultureAttribute>()?.NumericCode;

    public static CultureAttribute Culture(this Country country) => country.Get<CultureAttribute>();

    public static CultureAttribute? Culture(this Country? country) => country?.Get<CultureAttribute>();

    /// <summary>
    /// The language comes from the process-wide default UI culture when one is set, otherwise from
    /// the thread's UI culture. "fr" picks the French short name and anything else the English one,
    /// and a missing English name falls back to the French one.
    /// </summary>
    public static string CountryName(this CultureAttribute culture) => (CultureInfo.DefaultThreadCurrentUICulture ?? CultureInfo.CurrentUICulture) switch
    {
        var _ when (CultureInfo.DefaultThreadCurrentUICulture ?? CultureInfo.CurrentUICulture)?.TwoLetterISOLanguageName == "fr" => culture.FrenchShortName,
        _ => culture.EnglishShortName
    } ?? culture.FrenchShortName;

    /// <summary>
    /// Looks the member up by the enum's ToString name, so a value that is not a single declared
    /// member, such as an out-of-range cast or a flag combination, finds no member and yields null.
    /// </summary>
    internal static TAttribute? Get<TAttribute>(this Enum value) where TAttribute : Attribute
    {
        var member = value.GetType().GetMember(value.ToString()).FirstOrDefault();

        if (member == null) return default;

        return member.GetCustomAttribute<TAttribute>();
    }

    /// <summary>
    /// The arrays are rebuilt on every call and returned directly, so callers may change them
    /// without affecting later calls.
    /// </summary>
    public static (string[] FirstNames, string[] Surnames) MostCommonNames(this CultureRegion region)
    {
        // Common first names
        var CommonFirstNames = new[] { "James", "John", "Robert", "Michael", "William", "David", "Joseph", "Daniel", "Thomas", "Matthew", "George", "Peter", "Andrew", "Richard", "Martin", "Paul", "Simon", "Stephen", "Patrick", "Nicholas", "Maria", "Anna", "Emma", "Laura", "Sophia", "Olivia", "Isabella", "Marta", "Elena", "Hannah", "Sarah", "Alice", "Julia", "Emma", "Charlotte", "Sophie", "Lena", "Amelia", "Lily","Eva" };
        var CommonSurnames = new[] { "Smith", "Johnson", "Brown", "Taylor", "Miller", "Jones", "Clark", "Hall", "Wilson", "Young", "White", "Walker", "Moore", "Harris", "Martin", "Anderson", "Thompson", "Jackson", "Wilson", "Lee" };

        // Arabic-speaking populations
        var ArabFirstNames = new[] { "Mohammed", "Ahmed", "Ali", "Abdullah", "Omar", "Youssef", "Khalid", "Hassan", "Mahmoud", "Hussein", "Ibrahim", "Tariq", "Nasser", "Kamal", "Said", "Jamil", "Yahya", "Adnan", "Jamal", "Majid", "Fatima", "Aisha", "Mariam", "Zainab", "Layla", "Nour", "Hala", "Sara", "Rana", "Haya", "Maha", "Samia", "Maya", "Rima", "Lina", "Dina", "Sana", "Nadia", "Amira", "Hanan" };
        var ArabSurnames = new[] { "Quadano", "Al-Ahmad", "Al-Quadano", "Al-Bashir", "Al-Bakour", "Al-Haddad", "Al-Hassani", "Al-Hussein", "Al-Husseini", "Al-Halabouni", "Al-Halabi", "Al-Hamwi", "Al-Hamoud", "Al-Hamawi", "Al-Rouh", "Al-Sahhar", "Al-Shami", "Al-Shaqqi", "Al-Saleh", "Al-Taweel", "Al-Omar", "Al-Qaisi", "Al-Masri", "Al-Munjed", "Al-Mawsili", "Al-Najjar", "Badjanjan", "Baroudi", "Bakour", "Tarkawi", "Hadeed", "Hussein", "Hourani", "Khalil", "Diab", "Rees", "Zakkar", "Shaar", "Abdul Raouf", "Othman", "Arabi", "Omar", "Kassab", "Qattan", "Ladhqani", "Mu'adh" };
        // WEST & NORTH AFRICAN: MALE and FEMALE Common First Names (Senegal, Ghana, Mali)
        var AfricanFirstNames = new[] { "Modibo", "Kwasi", "Kwadwo", "Kwabena", "Kwaku", "Kofi", "Yaw", "Kojo", "Abdoulaye", "Ibrahim", "Sekou", "Bollo", "Mamadou", "Amadou", "Ousmane", "Alassane", "Boubacar", "Alpha", "Ama", "Akosua", "Welhoré", "Oumi", "Ciré", "Esi", "Mami", "Amina", "Fatima", "Mariama", "Aïssa", "Kadia", "Nafi", "Adama", "Kumba", "Bintou", "Safiya", "Dahirou", "Khadija", "Maimouna" };
        // WEST & NORTH AFRICAN: Common Surnames (Senegal, Ghana, Mali)
        var AfricanSurnames = new[] { "Cisse", "Diop", "Diouf", "Diallo", "Sy", "Niane", "Kane", "Yar Aadu", "Sow", "Barry", "Bah", "Tall", "Dabo", "Sidibé", "Bar Aadu", "Diaw", "Sondé", "Ndiaye", "Kouassi" };

        switch(region)
        {
            case CultureRegion.Europe: return (CommonFirstNames, CommonSurnames);
            case CultureRegion.MENA: return (ArabFirstNames, ArabSurnames);
            case CultureRegion.Africa: return (AfricanFirstNames, AfricanSurnames);
            // Any other region gets a random mix. Each of the three lists is shuffled by sorting
            // on fresh Guids and cut to ten, and Union drops repeats, so each result array holds
            // at most 30 distinct names and may differ between calls.
            default: return (CommonFirstNames.OrderBy(_ => Guid.NewGuid()).Take(10)
                                             .Union(ArabFirstNames.OrderBy(_ => Guid.NewGuid()).Take(10))
                                             .Union(AfricanFirstNames.OrderBy(_ => Guid.NewGuid()).Take(10))
                                             .ToArray(),
                             CommonSurnames.OrderBy(_ => Guid.NewGuid()).Take(10)
                                           .Union(ArabSurnames.OrderBy(_ => Guid.NewGuid()).Take(10))
                                           .Union(AfricanSurnames.OrderBy(_ => Guid.NewGuid()).Take(10))
                                           .ToArray());
        }
    }
}
