/*
 * Maps .NET cultures to Country and Currency enum members and back by reading the attributes
 * placed on each enum field. Every lookup goes through the internal Get helper, which finds the
 * field by name and returns its attribute or null. The country helpers then read the name, code,
 * culture name, currency and region from that attribute. Culture-to-country matching always yields
 * a country, falling back to USA, and the file also formats money, picks a language and supplies
 * sample names.
 */
using System.Globalization;
using System.Reflection;

namespace galneTra.Platform.Geo.Standard.Culture
{
    public static class CultureExtensions
    {
        /// <summary>
        /// Resolves the country once and takes the currency from it, so both parts always agree and
        /// share GetCountry's USA fallback.
        /// </summary>
        public static (Country country, Currency currency) Get(this CultureInfo culture)
        {
            var country = culture.GetCountry();

            return (country, country.Currency());
        }

        /// <summary>
        /// Only the two-letter language code decides, so fr-FR and fr-CA both give French, and
        /// every other code, including the invariant culture's, gives English.
        /// </summary>
        public static SupportedLanguage Language(this CultureInfo culture)
        {
            var language = culture.TwoLetterISOLanguageName switch
            {
                "fr" => SupportedLanguage.French,
                _ => SupportedLanguage.English
            };

            return language;
        }

        public static Country GetCountry(this CultureInfo culture)
        {
            // Takes the first member in declaration order whose attribute LCID equals
            // culture.Name, or whose Name equals the culture's English or short name, ignoring
            // case; members without the attribute never match, because the null-conditional yields
            // null.
            var country = ((Country[])Enum.GetValues(typeof(Country))).FirstOrDefault(c =>
            {
                var attribute = c.Culture();

                return string.Equals(attribute?.LCID, culture.Name, StringComparison.CurrentCultureIgnoreCase) ||
                       string.Equals(attribute?.Name, culture.EnglishName, StringComparison.CurrentCultureIgnoreCase) ||
                       string.Equals(attribute?.Name, culture.Name, StringComparison.CurrentCultureIgnoreCase);
            });

            // When nothing matches, FirstOrDefault returns the zero-valued member, and that value
            // is replaced by USA.
            if (country == default)
            {
                country = Country.USA;
            }

            return country;
        }

        public static Currency GetCurrency(this CultureInfo culture)
        {
            var country = culture.GetCountry();

            return country.Currency();
        }

        /// <summary>
        /// Evaluation is deferred, and every Country member must carry a CultureAttribute, because
        /// Currency reads it without a null check.
        /// </summary>
        public static IEnumerable<Country> Countries(Currency currency)
        {
           return ((Country[])Enum.GetValues(typeof(Country))).Where(c => c.Currency() == currency);
        }

        /// <summary>
        /// Currency and Region use the attribute directly, so a member without a CultureAttribute
        /// throws NullReferenceException here.
        /// </summary>
        public static Currency Currency(this Country country)
        {
            return country.Culture().Currency;
        }

        public static CultureRegion Region(this Country country)
        {
            return country.Culture().Region;
        }

        /// <summary>
        /// Returns null when the member has no CurrencyAttribute; Symbol below behaves the same
        /// way.
        /// </summary>
        public static string Name(this Currency currency)
        {
            return currency.Get<CurrencyAttribute>()?.Name;
        }

        /// <summary>
        /// Lower-cases the enum member name with invariant rules, so a member named Abc gives abc;
        /// no attribute is read.
        /// </summary>
        public static string Iso421(this Currency currency)
        {
            return currency.ToString().ToLowerInvariant();
        }

        public static string Symbol(this Currency currency)
        {
            return currency.Get<CurrencyAttribute>()?.Symbol;
        }

        /// <summary>
        /// C2 uses the culture's symbol, separators and pattern with exactly two decimals, so
        /// 1234.5m under en-US gives $1,234.50.
        /// </summary>
        public static string ToCurrency(this decimal value, CultureInfo culture)
        {
            return value.ToString("C2", culture);
        }

        /// <summary>
        /// A null country is treated as USA before the culture is built.
        /// </summary>
        public static CultureInfo ToCulture(this Country? country)
        {
            return ToCulture(country ?? Country.USA);
        }

        /// <summary>
        /// Falls back to the current culture's name when the member has no attribute; an unknown
        /// name makes the constructor throw CultureNotFoundException.
        /// </summary>
        public static CultureInfo ToCulture(this Country country)
        {
            return new (country.Culture()?.LCID ?? CultureInfo.CurrentCulture.Name);
        }

        public static string CountryName(this Country country)
        {
            return country.Culture()?.Name ?? country.ToString();
        }

        public static string CountryName(this Country? country)
        {
            return country?.Culture()?.Name ?? country.ToString();
        }

        /// <summary>
        /// Returns null when the member has no attribute; the nullable overload also returns null
        /// for a null country.
        /// </summary>
        public static string CountryCode(this Country country)
        {
            return country.Culture()?.Code;
        }

        public static string CountryCode(this Country? country)
        {
            return country?.Culture()?.Code;
        }

        public static CultureAttribute Culture(this Country country)
        {
            return country.Get<CultureAttribute>();
        }

        public static CultureAttribute Culture(this Country? country)
        {
            return country?.Get<CultureAttribute>();
        }

        /// <summary>
        /// Finds the field by the value's ToString name, so an undefined numeric value finds no
        /// field and yields null, as does a field without the requested attribute.
        /// </summary>
        internal static TAttribute Get<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var member = value.GetType().GetMember(value.ToString()).FirstOrDefault();

            return member is null ? default : member.GetCustomAttribute<TAttribute>();
        }

        /// <summary>
        /// The arrays are built anew on every call, so callers may change the returned arrays
        /// without affecting later calls.
        /// </summary>
        public static (string[] firstNames, string[] lastNames) MostCommonNames(this CultureRegion region)
        {
            // Europe
            var euFirst = new[] { "James", "John", "Robert", "Michael", "William", "David", "Joseph", "Daniel", "Thomas", "Matthew", "George", "Peter", "Andrew", "Richard", "Martin", "Paul", "Simon", "Stephen", "Patrick", "Nicholas", "Maria", "Anna", "Emma", "Laura", "Sophia", "Olivia", "Isabella", "Marta", "Elena", "Hannah", "Sarah", "Alice", "Julia", "Emma", "Charlotte", "Sophie", "Lena", "Amelia", "Lily", "Eva" };
            var euLast = new[] { "Smith", "Johnson", "Brown", "Taylor", "Miller", "Jones", "Clark", "Hall", "Wilson", "Young", "White", "Walker", "Moore", "Harris", "Martin", "Anderson", "Thompson", "Jackson", "Wilson", "Lee" };

            // MENA
            var menaFirst = new[] { "Mohammed", "Ahmed", "Ali", "Abdullah", "Omar", "Youssef", "Khalid", "Hassan", "Mahmoud", "Hussein", "Ibrahim", "Tariq", "Nasser", "Kamal", "Said", "Jamil", "Yahya", "Adnan", "Jamal", "Majid", "Fatima", "Aisha", "Mariam", "Zainab", "Layla", "Nour", "Hala", "Sara", "Rana", "Haya", "Maha", "Samia", "Maya", "Rima", "Lina", "Dina", "Sana", "Nadia", "Amira", "Hanan" };
            var menaLast =
                    new[]
                    {
                        "Asaad",
                        "Al-Ahmad",
                        "Al-Asaad",
                        "Al-Bashir",
                        "Al-Bakour",
                        "Al-Haddad",
                        "Al-Hassani",
                        "Al-Hussein",
                        "Al-Husseini",
                        "Al-Halabouni",
                        "Al-Halabi",
                        "Al-Hamwi",
                        "Al-Hamoud",
                        "Al-Hamawi",
                        "Al-Rouh",
                        "Al-Sahhar",
                        "Al-Shami",
                        "Al-Shaqqi",
                        "Al-Saleh",
                        "Al-Taweel",
                        "Al-Omar",
                        "Al-Qaisi",
                        "Al-Masri",
                        "Al-Munjed",
                        "Al-Mawsili",
                        "Al-Najjar",
                        "Badjanjan",
                        "Baroudi",
                        "Bakour",
                        "Tarkawi",
                        "Hadeed",
                        "Hussein",
                        "Hourani",
                        "Khalil",
                        "Diab",
                        "Rees",
                        "Zakkar",
                        "Shaar",
                        "Abdul Raouf",
                        "Othman",
                        "Arabi",
                        "Omar",
                        "Kassab",
                        "Qattan",
                        "Ladhqani",
                        "Mu'adh"
                        
                    };

            // Africa
            var afFirst = new[] { "Modibo", "Kwasi", "Kwadwo", "Kwabena", "Kwaku", "Kofi", "Yaw", "Kojo", "Abdoulaye", "Ibrahim", "Sekou", "Mohammed", "Mamadou", "Amadou", "Ousmane", "Alassane", "Cheikh", "Boubacar", "Modibo", "Alpha", "Ama", "Akosua", "Adjoa", "Akua", "Efua", "Esi", "Yaa", "Aminata", "Fatou", "Mariama", "Aïssatou", "Kadiatou", "Nafi", "Adama", "Kumba", "Bintou", "Safiya", "Aicha", "Khadija", "Maimouna" };
            var afLast = new[] { "Cisse", "Diop", "Diouf", "Diallo", "Sy", "Niane", "Toure", "Yar Aadu", "Sow", "Barry", "Bah", "Camara", "Dabo", "Sidibé", "Doumbia", "Fofana", "Kante", "Sondé", "Ndiaye", "Sissoko" };

            // Europe, MENA and Africa return their fixed lists as they are, including names listed
            // twice. Any other region draws a new random mix: each list is shuffled by ordering on
            // new Guids, ten names are taken from each, and Union drops repeats. Names shared
            // between lists, such as Ibrahim, can therefore leave fewer than thirty entries.
            return region switch
            {
                CultureRegion.Europe => (euFirst, euLast),
                CultureRegion.MENA => (menaFirst, menaLast),
                CultureRegion.Africa => (afFirst, afLast),
                _ => (euFirst.OrderBy(_ => Guid.NewGuid()).Take(10)
                             .Union(menaFirst.OrderBy(_ => Guid.NewGuid()).Take(10))
                             .Union(afFirst.OrderBy(_ => Guid.NewGuid()).Take(10)).ToArray(),
                      euLast.OrderBy(_ => Guid.NewGuid()).Take(10)
                            .Union(menaLast.OrderBy(_ => Guid.NewGuid()).Take(10))
                            .Union(afLast.OrderBy(_ => Guid.NewGuid()).Take(10)).ToArray())
            };
        }
    }
}
