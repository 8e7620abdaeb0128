/*
 * Lists countries as enum members, each tagged with a Culture attribute that carries its English,
 * native, Hebrew-labelled and French names, capital, numeric country code, two- and three-letter
 * ISO codes, a language tag, a Currency value and a CultureRegion. The member names repeat the
 * three-letter code given in isoAlpha3. Numeric codes are strings that keep their leading zeros,
 * so "004" parsed as an integer becomes 4 and loses that padding. Several members share a
 * currency, such as EUR, XOF, XAF or USD, so a currency does not lead back to a single country.
 */
namespace galneTra.Platform.Standard.Culture;

/// <summary>
/// The underlying type is int, and every member after Default has an explicit number from 1 to 200.
/// Storage and serialization can therefore keep the integer, and reordering the source lines does
/// not change any value, but renumbering a member changes what already-stored integers mean.
/// Casting a number outside the defined values, such as (Country)201, still succeeds and gives an
/// unnamed value with no Culture attribute, so any attribute lookup on it finds nothing.
/// </summary>
public enum Country
{
    /// <summary>
    /// Default has no initializer, so it gets the value 0, which is also the value of
    /// default(Country). An unset field, a missing value, or a zero read back from storage
    /// therefore lands here rather than on a real country. Its code fields hold the literal text
    /// "Default" instead of a numeric or ISO code. Code that formats, validates or looks up those
    /// codes needs to handle this member on its own. Its language tag, currency and region are real
    /// values, en-US, USD and NorthAmerica, so culture and currency choices still get a usable
    /// answer when no country was chosen.
    /// </summary>
    [Culture(name: "Default", nativeName: "Default", hebrewName: "Default",
    frenchName: "Default", capital: "Default", countryCode: "Default", isoCode: "Default",
    isoAlpha3: "Default", macLanguage: "en-US", currency: Currency.USD,
    cultureRegion: CultureRegion.NorthAmerica)]
    Default,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Afghanistan", nativeName: "Islamic Republic of Afghanistan", hebrewName: "Afghanistan",
    frenchName: "République islamique d'Afghanistan", capital: "Kabul", countryCode: "004",
    isoCode: "AF", isoAlpha3: "AFG", macLanguage: "fa-AF", currency: Currency.AFN, cultureRegion: CultureRegion.APAC)]
    AFG = 1,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Albania", nativeName: "Republic of Albania", hebrewName: "Albanie",
    frenchName: "République d'Albanie", capital: "Tirana", countryCode: "008",
    isoCode: "AL", isoAlpha3: "ALB", macLanguage: "sq-AL", currency: Currency.ALL, cultureRegion: CultureRegion.Europe)]
    ALB = 2,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Algeria", nativeName: "People's Democratic Republic of Algeria", hebrewName: "Algérie",
    frenchName: "République démocratique et populaire d'Algérie", capital: "Algiers", countryCode: "012",
    isoCode: "DZ", isoAlpha3: "DZA", macLanguage: "fr-DZ", currency: Currency.DZD, cultureRegion: CultureRegion.MENA)]
    DZA = 3,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "American Samoa", nativeName: "American Samoa", hebrewName: "Samoa américaines",
    frenchName: "Samoa américaines", capital: "Pago Pago", countryCode: "016",
    isoCode: "AS", isoAlpha3: "ASM", macLanguage: "en-AS", currency: Currency.USD, cultureRegion: CultureRegion.APAC)]
    ASM = 4,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Andorra", nativeName: "Principality of Andorra", hebrewName: "Andorre",
    frenchName: "Principauté d'Andorre", capital: "Andorra la Vella", countryCode: "020",
    isoCode: "AD", isoAlpha3: "AND", macLanguage: "ca-AD", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    AND = 5,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Angola", nativeName: "Republic of Angola", hebrewName: "Angola",
    frenchName: "République d'Angola", capital: "Luanda", countryCode: "024",
    isoCode: "AO", isoAlpha3: "AGO", macLanguage: "pt-AO", currency: Currency.AOA, cultureRegion: CultureRegion.Africa)]
    AGO = 6,


    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Anguilla", nativeName: "Anguilla", hebrewName: "Anguilla",
    frenchName: "Anguilla", capital: "The Valley", countryCode: "660",
    isoCode: "AI", isoAlpha3: "AIA", macLanguage: "en-AI", currency: Currency.XCD, cultureRegion: CultureRegion.LatinAmerica)]
    AIA = 7,


    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Argentina", nativeName: "Argentine Republic", hebrewName: "Argentine",
    frenchName: "République argentine", capital: "Buenos Aires", countryCode: "032",
    isoCode: "AR", isoAlpha3: "ARG", macLanguage: "es-AR", currency: Currency.ARS, cultureRegion: CultureRegion.LatinAmerica)]
    ARG = 8,


    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Armenia", nativeName: "Republic of Armenia", hebrewName: "Arménie",
    frenchName: "République d'Arménie", capital: "Yerevan", countryCode: "051",
    isoCode: "AM", isoAlpha3: "ARM", macLanguage: "hy-AM", currency: Currency.AMD, cultureRegion: CultureRegion.APAC)]
    ARM = 9,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Australia", nativeName: "Commonwealth of Australia", hebrewName: "Australie",
    frenchName: "Australie", capital: "Canberra", countryCode: "036",
    isoCode: "AU", isoAlpha3: "AUS", macLanguage: "en-AU", currency: Currency.AUD, cultureRegion: CultureRegion.APAC)]
    AUS = 10,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Austria", nativeName: "Republic of Austria", hebrewName: "Autriche",
    frenchName: "République d'Autriche", capital: "Vienna", countryCode: "040",
    isoCode: "AT", isoAlpha3: "AUT", macLanguage: "de-AT", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    AUT = 11,


    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Azerbaijan", nativeName: "Republic of Azerbaijan", hebrewName: "Azerbaïdjan",
    frenchName: "République d'Azerbaïdjan", capital: "Baku", countryCode: "031",
    isoCode: "AZ", isoAlpha3: "AZE", macLanguage: "az-AZ", currency: Currency.AZN, cultureRegion: CultureRegion.APAC)]
    AZE = 12,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bahamas", nativeName: "Commonwealth of the Bahamas", hebrewName: "Bahamas",
    frenchName: "Commonwealth des Bahamas", capital: "Nassau", countryCode: "044",
    isoCode: "BS", isoAlpha3: "BHS", macLanguage: "en-BS", currency: Currency.BSD, cultureRegion: CultureRegion.LatinAmerica)]
    BHS = 13,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bahrain", nativeName: "Kingdom of Bahrain", hebrewName: "Bahreïn",
    frenchName: "Royaume de Bahreïn", capital: "Manama", countryCode: "048",
    isoCode: "BH", isoAlpha3: "BHR", macLanguage: "ar-BH", currency: Currency.BHD, cultureRegion: CultureRegion.APAC)]
    BHR = 14,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bangladesh", nativeName: "People's Republic of Bangladesh", hebrewName: "Bangladesh",
    frenchName: "La République populaire du Bangladesh", capital: "Dhaka", countryCode: "050",
    isoCode: "BD", isoAlpha3: "BGD", macLanguage: "bn-BD", currency: Currency.BDT, cultureRegion: CultureRegion.APAC)]
    BGD = 15,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Barbados", nativeName: "Barbados", hebrewName: "Barbade",
    frenchName: "Barbade", capital: "Bridgetown", countryCode: "052",
    isoCode: "BB", isoAlpha3: "BRB", macLanguage: "en-BB", currency: Currency.BBD, cultureRegion: CultureRegion.LatinAmerica)]
    BRB = 16,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Belarus", nativeName: "Republic of Belarus", hebrewName: "Biélorussie",
    frenchName: "République de Biélorussie", capital: "Minsk", countryCode: "112",
    isoCode: "BY", isoAlpha3: "BLR", macLanguage: "be-BY", currency: Currency.BYN, cultureRegion: CultureRegion.Europe)]
    BLR = 17,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Belgium", nativeName: "Kingdom of Belgium", hebrewName: "Belgique",
    frenchName: "Royaume de Belgique", capital: "Brussels", countryCode: "056",
    isoCode: "BE", isoAlpha3: "BEL", macLanguage: "nl-BE", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    BEL = 18,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Belize", nativeName: "Belize", hebrewName: "Belize",
    frenchName: "Belize", capital: "Belmopan", countryCode: "084",
    isoCode: "BZ", isoAlpha3: "BLZ", macLanguage: "en-BZ", currency: Currency.BZD, cultureRegion: CultureRegion.LatinAmerica)]
    BLZ = 19,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Benin", nativeName: "Republic of Benin", hebrewName: "Bénin",
    frenchName: "République du Bénin", capital: "Porto-Novo", countryCode: "204",
    isoCode: "BJ", isoAlpha3: "BEN", macLanguage: "fr-BJ", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    BEN = 20,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bermuda", nativeName: "Bermuda", hebrewName: "Bermudes",
    frenchName: "Bermudes", capital: "Hamilton", countryCode: "060",
    isoCode: "BM", isoAlpha3: "BMU", macLanguage: "en-BM", currency: Currency.BMD, cultureRegion: CultureRegion.LatinAmerica)]
    BMU = 21,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bhutan", nativeName: "Kingdom of Bhutan", hebrewName: "Bhoutan",
    frenchName: "Royaume du Bhoutan", capital: "Thimphu", countryCode: "064",
    isoCode: "BT", isoAlpha3: "BTN", macLanguage: "dz-BT", currency: Currency.INR, cultureRegion: CultureRegion.APAC)]
    BTN = 22,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bolivia", nativeName: "Plurinational State of Bolivia", hebrewName: "Bolivie",
    frenchName: "État plurinational de Bolivie", capital: "Sucre", countryCode: "068",
    isoCode: "BO", isoAlpha3: "BOL", macLanguage: "es-BO", currency: Currency.BOB, cultureRegion: CultureRegion.LatinAmerica)]
    BOL = 23,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Botswana", nativeName: "Republic of Botswana", hebrewName: "Botswana",
    frenchName: "République du Botswana", capital: "Gaborone", countryCode: "072",
    isoCode: "BW", isoAlpha3: "BWA", macLanguage: "en-BW", currency: Currency.BWP, cultureRegion: CultureRegion.Africa)]
    BWA = 24,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Brazil", nativeName: "Federative Republic of Brazil", hebrewName: "Brésil",
    frenchName: "République fédérative du Brésil", capital: "Brasília", countryCode: "076",
    isoCode: "BR", isoAlpha3: "BRA", macLanguage: "pt-BR", currency: Currency.BRL, cultureRegion: CultureRegion.LatinAmerica)]
    BRA = 25,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Brunei Darussalam", nativeName: "Nation of Brunei, Abode of Peace", hebrewName: "Brunéi Darussalam",
    frenchName: "État de Brunei Darussalam", capital: "Bandar Seri Begawan", countryCode: "096",
    isoCode: "BN", isoAlpha3: "BRN", macLanguage: "ms-BN", currency: Currency.BND, cultureRegion: CultureRegion.APAC)]
    BRN = 26,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Bulgaria", nativeName: "Republic of Bulgaria", hebrewName: "Bulgarie",
    frenchName: "République de Bulgarie", capital: "Sofia", countryCode: "100",
    isoCode: "BG", isoAlpha3: "BGR", macLanguage: "bg-BG", currency: Currency.BGN, cultureRegion: CultureRegion.Europe)]
    BGR = 27,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Burkina Faso", nativeName: "Burkina Faso", hebrewName: "Burkina Faso",
    frenchName: "République du Burkina", capital: "Ouagadougou", countryCode: "854",
    isoCode: "BF", isoAlpha3: "BFA", macLanguage: "fr-BF", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    BFA = 28,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Burundi", nativeName: "Republic of Burundi", hebrewName: "Burundi",
    frenchName: "République du Burundi", capital: "Gitega", countryCode: "108",
    isoCode: "BI", isoAlpha3: "BDI", macLanguage: "fr-BI", currency: Currency.BIF, cultureRegion: CultureRegion.Africa)]
    BDI = 29,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Cabo Verde", nativeName: "Republic of Cabo Verde", hebrewName: "Cap-Vert",
    frenchName: "République du Cap-Vert", capital: "Praia", countryCode: "132",
    isoCode: "CV", isoAlpha3: "CPV", macLanguage: "pt-CV", currency: Currency.CVE, cultureRegion: CultureRegion.Africa)]
    CPV = 30,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Cambodia", nativeName: "Kingdom of Cambodia", hebrewName: "Cambodge",
    frenchName: "Royaume du Cambodge", capital: "Phnom Penh", countryCode: "116",
    isoCode: "KH", isoAlpha3: "KHM", macLanguage: "km-KH", currency: Currency.KHR, cultureRegion: CultureRegion.APAC)]
    KHM = 31,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Cameroon", nativeName: "Republic of Cameroon", hebrewName: "Cameroun",
    frenchName: "République du Cameroun", capital: "Yaoundé", countryCode: "120",
    isoCode: "CM", isoAlpha3: "CMR", macLanguage: "fr-CM", currency: Currency.XAF, cultureRegion: CultureRegion.Africa)]
    CMR = 32,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Canada", nativeName: "Canada", hebrewName: "Canada",
    frenchName: "Canada", capital: "Ottawa", countryCode: "124",
    isoCode: "CA", isoAlpha3: "CAN", macLanguage: "en-CA", currency: Currency.CAD, cultureRegion: CultureRegion.NorthAmerica)]
    CAN = 33,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Central African Republic", nativeName: "Central African Republic", hebrewName: "République centrafricaine",
    frenchName: "République centrafricaine", capital: "Bangui", countryCode: "140",
    isoCode: "CF", isoAlpha3: "CAF", macLanguage: "fr-CF", currency: Currency.XAF, cultureRegion: CultureRegion.Africa)]
    CAF = 34,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Chad", nativeName: "Republic of Chad", hebrewName: "Tchad",
    frenchName: "République du Tchad", capital: "N'Djamena", countryCode: "148",
    isoCode: "TD", isoAlpha3: "TCD", macLanguage: "fr-TD", currency: Currency.XAF, cultureRegion: CultureRegion.Africa)]
    TCD = 35,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Chile", nativeName: "Republic of Chile", hebrewName: "Chili",
    frenchName: "République du Chili", capital: "Santiago", countryCode: "152",
    isoCode: "CL", isoAlpha3: "CHL", macLanguage: "es-CL", currency: Currency.CLP, cultureRegion: CultureRegion.LatinAmerica)]
    CHL = 36,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "China", nativeName: "People's Republic of China", hebrewName: "Chine",
    frenchName: "République populaire de Chine", capital: "Beijing", countryCode: "156",
    isoCode: "CN", isoAlpha3: "CHN", macLanguage: "zh-CN", currency: Currency.CNY, cultureRegion: CultureRegion.APAC)]
    CHN = 37,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Colombia", nativeName: "Republic of Colombia", hebrewName: "Colombie",
    frenchName: "République de Colombie", capital: "Bogotá", countryCode: "170",
    isoCode: "CO", isoAlpha3: "COL", macLanguage: "es-CO", currency: Currency.COP, cultureRegion: CultureRegion.LatinAmerica)]
    COL = 38,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Comoros", nativeName: "Union of the Comoros", hebrewName: "Comores",
    frenchName: "Union des Comores", capital: "Moroni", countryCode: "174",
    isoCode: "KM", isoAlpha3: "COM", macLanguage: "ar-KM", currency: Currency.KMF, cultureRegion: CultureRegion.Africa)]
    COM = 39,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Congo Brazzaville", nativeName: "Republic of the Congo", hebrewName: "Congo Brazzaville",
    frenchName: "République du Congo", capital: "Brazzaville", countryCode: "178",
    isoCode: "CG", isoAlpha3: "COG", macLanguage: "fr-CG", currency: Currency.XAF, cultureRegion: CultureRegion.Africa)]
    COG = 40,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Congo Kinshasa", nativeName: "Democratic Republic of the Congo", hebrewName: "Congo Kinshasa",
    frenchName: "République démocratique du Congo", capital: "Kinshasa", countryCode: "180",
    isoCode: "CD", isoAlpha3: "COD", macLanguage: "fr-CD", currency: Currency.CDF, cultureRegion: CultureRegion.Africa)]
    COD = 41,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Costa Rica", nativeName: "Republic of Costa Rica", hebrewName: "Costa Rica",
    frenchName: "République du Costa Rica", capital: "San José", countryCode: "188",
    isoCode: "CR", isoAlpha3: "CRI", macLanguage: "es-CR", currency: Currency.CRC, cultureRegion: CultureRegion.LatinAmerica)]
    CRI = 42,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Ivory Coast", nativeName: "Republic of Côte d'Ivoire", hebrewName: "Côte d'Ivoire",
    frenchName: "République de Côte d' Ivoire", capital: "Abidjan", countryCode: "384",
    isoCode: "CI", isoAlpha3: "CIV", macLanguage: "fr-CI", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    CIV = 43,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Croatia", nativeName: "Republic of Croatia", hebrewName: "Croatie",
    frenchName: "République de Croatie", capital: "Zagreb", countryCode: "191",
    isoCode: "HR", isoAlpha3: "HRV", macLanguage: "hr-HR", currency: Currency.HRK, cultureRegion: CultureRegion.Europe)]
    HRV = 44,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Cuba", nativeName: "Republic of Cuba", hebrewName: "Cuba",
    frenchName: "République de Cuba", capital: "Havana", countryCode: "192",
    isoCode: "CU", isoAlpha3: "CUB", macLanguage: "es-CU", currency: Currency.CUP, cultureRegion: CultureRegion.LatinAmerica)]
    CUB = 45,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Curaçao", nativeName: "Country of Curaçao", hebrewName: "Curaçao",
    frenchName: "Pays de Curaçao", capital: "Willemstad", countryCode: "531",
    isoCode: "CW", isoAlpha3: "CUW", macLanguage: "nl-CW", currency: Currency.ANG, cultureRegion: CultureRegion.LatinAmerica)]
    CUW = 46,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Cyprus", nativeName: "Republic of Cyprus", hebrewName: "Chypre",
    frenchName: "République de Chypre", capital: "Nicosia", countryCode: "196",
    isoCode: "CY", isoAlpha3: "CYP", macLanguage: "el-CY", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    CYP = 47,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Czechia", nativeName: "Czech Republic", hebrewName: "Tchéquie",
    frenchName: "République tchèque", capital: "Prague", countryCode: "203",
    isoCode: "CZ", isoAlpha3: "CZE", macLanguage: "cs-CZ", currency: Currency.CZK, cultureRegion: CultureRegion.Europe)]
    CZE = 48,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Denmark", nativeName: "Kingdom of Denmark", hebrewName: "Danemark",
    frenchName: "Royaume du Danemark", capital: "Copenhagen", countryCode: "208",
    isoCode: "DK", isoAlpha3: "DNK", macLanguage: "da-DK", currency: Currency.DKK, cultureRegion: CultureRegion.Europe)]
    DNK = 49,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Djibouti", nativeName: "Republic of Djibouti", hebrewName: "Djibouti",
    frenchName: "République de Djibouti", capital: "Djibouti", countryCode: "262",
    isoCode: "DJ", isoAlpha3: "DJI", macLanguage: "fr-DJ", currency: Currency.DJF, cultureRegion: CultureRegion.Africa)]
    DJI = 50,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Dominica", nativeName: "Commonwealth of Dominica", hebrewName: "Dominique",
    frenchName: "Commonwealth de la Dominique", capital: "Roseau", countryCode: "212",
    isoCode: "DM", isoAlpha3: "DMA", macLanguage: "en-DM", currency: Currency.XCD, cultureRegion: CultureRegion.LatinAmerica)]
    DMA = 51,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Dominican Republic", nativeName: "Dominican Republic", hebrewName: "République dominicaine",
    frenchName: "République Dominicaine", capital: "Santo Domingo", countryCode: "214",
    isoCode: "DO", isoAlpha3: "DOM", macLanguage: "es-DO", currency: Currency.DOP, cultureRegion: CultureRegion.LatinAmerica)]
    DOM = 52,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Ecuador", nativeName: "Republic of Ecuador", hebrewName: "Équateur",
    frenchName: "République de l'Équateur", capital: "Quito", countryCode: "218",
    isoCode: "EC", isoAlpha3: "ECU", macLanguage: "es-EC", currency: Currency.USD, cultureRegion: CultureRegion.LatinAmerica)]
    ECU = 53,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Egypt", nativeName: "Arab Republic of Egypt", hebrewName: "Égypte",
    frenchName: "République arabe d'Égypte", capital: "Cairo", countryCode: "818",
    isoCode: "EG", isoAlpha3: "EGY", macLanguage: "ar-EG", currency: Currency.EGP, cultureRegion: CultureRegion.MENA)]
    EGY = 54,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "El Salvador", nativeName: "Republic of El Salvador", hebrewName: "Salvador",
    frenchName: "République du Salvador", capital: "San Salvador", countryCode: "222",
    isoCode: "SV", isoAlpha3: "SLV", macLanguage: "es-SV", currency: Currency.USD, cultureRegion: CultureRegion.LatinAmerica)]
    SLV = 55,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Equatorial Guinea", nativeName: "Republic of Equatorial Guinea", hebrewName: "Guinée équatoriale",
    frenchName: "République de Guinée équatoriale", capital: "Malabo", countryCode: "226",
    isoCode: "GQ", isoAlpha3: "GNQ", macLanguage: "es-GQ", currency: Currency.XAF, cultureRegion: CultureRegion.Africa)]
    GNQ = 56,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Eritrea", nativeName: "State of Eritrea", hebrewName: "Érythrée",
    frenchName: "État d'Érythrée", capital: "Asmara", countryCode: "232",
    isoCode: "ER", isoAlpha3: "ERI", macLanguage: "ti-ER", currency: Currency.ERN, cultureRegion: CultureRegion.APAC)]
    ERI = 57,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Estonia", nativeName: "Republic of Estonia", hebrewName: "Estonie",
    frenchName: "République d'Estonie", capital: "Tallinn", countryCode: "233",
    isoCode: "EE", isoAlpha3: "EST", macLanguage: "et-EE", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    EST = 58,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Eswatini", nativeName: "Kingdom of Eswatini", hebrewName: "Eswatini",
    frenchName: "Royaume d’Eswatini", capital: "Lobamba", countryCode: "748",
    isoCode: "SZ", isoAlpha3: "SWZ", macLanguage: "ss-SZ", currency: Currency.SZL, cultureRegion: CultureRegion.Africa)]
    SWZ = 59,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Ethiopia", nativeName: "Federal Democratic Republic of Ethiopia", hebrewName: "Éthiopie",
    frenchName: "République fédérale démocratique d'Éthiopie", capital: "Addis Ababa", countryCode: "231",
    isoCode: "ET", isoAlpha3: "ETH", macLanguage: "am-ET", currency: Currency.ETB, cultureRegion: CultureRegion.APAC)]
    ETH = 60,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Finland", nativeName: "Republic of Finland", hebrewName: "Finlande",
    frenchName: "République de Finlande", capital: "Helsinki", countryCode: "246",
    isoCode: "FI", isoAlpha3: "FIN", macLanguage: "fi-FI", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    FIN = 61,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "France", nativeName: "French Republic", hebrewName: "France",
    frenchName: "République française", capital: "Paris", countryCode: "250",
    isoCode: "FR", isoAlpha3: "FRA", macLanguage: "fr-FR", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    FRA = 62,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "French Guiana", nativeName: "Guiana", hebrewName: "Guyane française",
    frenchName: "Guyane", capital: "Cayenne", countryCode: "254",
    isoCode: "GF", isoAlpha3: "GUF", macLanguage: "fr-GF", currency: Currency.EUR, cultureRegion: CultureRegion.LatinAmerica)]
    GUF = 63,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Gabon", nativeName: "Gabonese Republic", hebrewName: "Gabon",
    frenchName: "République gabonaise", capital: "Libreville", countryCode: "266",
    isoCode: "GA", isoAlpha3: "GAB", macLanguage: "fr-GA", currency: Currency.XAF, cultureRegion: CultureRegion.Africa)]
    GAB = 64,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Gambia", nativeName: "Republic of the Gambia", hebrewName: "Gambie",
    frenchName: "République de Gambie", capital: "Banjul", countryCode: "270",
    isoCode: "GM", isoAlpha3: "GMB", macLanguage: "en-GM", currency: Currency.GMD, cultureRegion: CultureRegion.Africa)]
    GMB = 65,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Georgia", nativeName: "Georgia", hebrewName: "Géorgie",
    frenchName: "République de Géorgie", capital: "Tbilisi", countryCode: "268",
    isoCode: "GE", isoAlpha3: "GEO", macLanguage: "ka-GE", currency: Currency.GEL, cultureRegion: CultureRegion.APAC)]
    GEO = 66,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Germany", nativeName: "Federal Republic of Germany", hebrewName: "Allemagne",
    frenchName: "République fédérale d'Allemagne", capital: "Berlin", countryCode: "276",
    isoCode: "DE", isoAlpha3: "DEU", macLanguage: "de-DE", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    DEU = 67,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Ghana", nativeName: "Republic of Ghana", hebrewName: "Ghana",
    frenchName: "République du Ghana", capital: "Accra", countryCode: "288",
    isoCode: "GH", isoAlpha3: "GHA", macLanguage: "en-GH", currency: Currency.GHS, cultureRegion: CultureRegion.Africa)]
    GHA = 68,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Gibraltar", nativeName: "Gibraltar", hebrewName: "Gibraltar",
    frenchName: "Gibraltar", capital: "Gibraltar", countryCode: "292",
    isoCode: "GI", isoAlpha3: "GIB", macLanguage: "en-GI", currency: Currency.GIP, cultureRegion: CultureRegion.Europe)]
    GIB = 69,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Greece", nativeName: "Hellenic Republic", hebrewName: "Grèce",
    frenchName: "République hellénique", capital: "Athens", countryCode: "300",
    isoCode: "GR", isoAlpha3: "GRC", macLanguage: "el-GR", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    GRC = 70,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Greenland", nativeName: "Greenland", hebrewName: "Groenland",
    frenchName: "Groenland", capital: "Nuuk", countryCode: "304",
    isoCode: "GL", isoAlpha3: "GRL", macLanguage: "kl-GL", currency: Currency.DKK, cultureRegion: CultureRegion.Europe)]
    GRL = 71,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Grenada", nativeName: "Grenada", hebrewName: "Grenade",
    frenchName: "Grenade", capital: "St. George's", countryCode: "308",
    isoCode: "GD", isoAlpha3: "GRD", macLanguage: "en-GD", currency: Currency.XCD, cultureRegion: CultureRegion.LatinAmerica)]
    GRD = 72,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Guadeloupe", nativeName: "Guadeloupe", hebrewName: "Guadeloupe",
    frenchName: "Guadeloupe", capital: "Basse-Terre", countryCode: "312",
    isoCode: "GP", isoAlpha3: "GLP", macLanguage: "fr-GP", currency: Currency.EUR, cultureRegion: CultureRegion.LatinAmerica)]
    GLP = 73,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Guam", nativeName: "Guam", hebrewName: "Guam",
    frenchName: "Guam", capital: "Hagåtña", countryCode: "316",
    isoCode: "GU", isoAlpha3: "GUM", macLanguage: "en-GU", currency: Currency.USD, cultureRegion: CultureRegion.APAC)]
    GUM = 74,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Guatemala", nativeName: "Republic of Guatemala", hebrewName: "Guatemala",
    frenchName: "République du Guatemala", capital: "Guatemala City", countryCode: "320",
    isoCode: "GT", isoAlpha3: "GTM", macLanguage: "es-GT", currency: Currency.GTQ, cultureRegion: CultureRegion.LatinAmerica)]
    GTM = 75,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Guinea", nativeName: "Republic of Guinea", hebrewName: "Guinée",
    frenchName: "République de Guinée", capital: "Conakry", countryCode: "324",
    isoCode: "GN", isoAlpha3: "GIN", macLanguage: "fr-GN", currency: Currency.GNF, cultureRegion: CultureRegion.Africa)]
    GIN = 76,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Guinea-Bissau", nativeName: "Republic of Guinea-Bissau", hebrewName: "Guinée-Bissau",
    frenchName: "République de Guinée-Bissau", capital: "Bissau", countryCode: "624",
    isoCode: "GW", isoAlpha3: "GNB", macLanguage: "pt-GW", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    GNB = 77,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Guyana", nativeName: "Co-operative Republic of Guyana", hebrewName: "Guyana",
    frenchName: "République coopérative de Guyana", capital: "Georgetown", countryCode: "328",
    isoCode: "GY", isoAlpha3: "GUY", macLanguage: "en-GY", currency: Currency.GYD, cultureRegion: CultureRegion.LatinAmerica)]
    GUY = 78,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Haiti", nativeName: "Republic of Haiti", hebrewName: "Haïti",
    frenchName: "République d'Haïti", capital: "Port-au-Prince", countryCode: "332",
    isoCode: "HT", isoAlpha3: "HTI", macLanguage: "fr-HT", currency: Currency.HTG, cultureRegion: CultureRegion.LatinAmerica)]
    HTI = 79,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Honduras", nativeName: "Republic of Honduras", hebrewName: "Honduras",
    frenchName: "République du Honduras", capital: "Tegucigalpa", countryCode: "340",
    isoCode: "HN", isoAlpha3: "HND", macLanguage: "es-HN", currency: Currency.HNL, cultureRegion: CultureRegion.LatinAmerica)]
    HND = 80,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Hong Kong", nativeName: "Hong Kong Special Administrative Region of the People's Republic of China", hebrewName: "Hong Kong",
    frenchName: "Région administrative spéciale de Hong Kong de la République populaire de Chine", capital: "City of Victoria", countryCode: "344",
    isoCode: "HK", isoAlpha3: "HKG", macLanguage: "zh-HK", currency: Currency.HKD, cultureRegion: CultureRegion.APAC)]
    HKG = 81,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Hungary", nativeName: "Hungary", hebrewName: "Hongrie",
    frenchName: "Hongrie", capital: "Budapest", countryCode: "348",
    isoCode: "HU", isoAlpha3: "HUN", macLanguage: "hu-HU", currency: Currency.HUF, cultureRegion: CultureRegion.Europe)]
    HUN = 82,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Iceland", nativeName: "Iceland", hebrewName: "Islande",
    frenchName: "République d'Islande", capital: "Reykjavik", countryCode: "352",
    isoCode: "IS", isoAlpha3: "ISL", macLanguage: "is-IS", currency: Currency.ISK, cultureRegion: CultureRegion.Europe)]
    ISL = 83,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "India", nativeName: "Republic of India", hebrewName: "Inde",
    frenchName: "République de l'Inde", capital: "New Delhi", countryCode: "356",
    isoCode: "IN", isoAlpha3: "IND", macLanguage: "hi-IN", currency: Currency.INR, cultureRegion: CultureRegion.APAC)]
    IND = 84,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Indonesia", nativeName: "Republic of Indonesia", hebrewName: "Indonésie",
    frenchName: "République d'Indonésie", capital: "Jakarta", countryCode: "360",
    isoCode: "ID", isoAlpha3: "IDN", macLanguage: "id-ID", currency: Currency.IDR, cultureRegion: CultureRegion.APAC)]
    IDN = 85,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Iran", nativeName: "Islamic Republic of Iran", hebrewName: "Iran",
    frenchName: "République islamique d'Iran", capital: "Tehran", countryCode: "364",
    isoCode: "IR", isoAlpha3: "IRN", macLanguage: "fa-IR", currency: Currency.IRR, cultureRegion: CultureRegion.APAC)]
    IRN = 86,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Iraq", nativeName: "Republic of Iraq", hebrewName: "Irak",
    frenchName: "République d'Irak", capital: "Baghdad", countryCode: "368",
    isoCode: "IQ", isoAlpha3: "IRQ", macLanguage: "ar-IQ", currency: Currency.IQD, cultureRegion: CultureRegion.APAC)]
    IRQ = 87,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Ireland", nativeName: "Republic of Ireland", hebrewName: "Irlande",
    frenchName: "République d'Irlande", capital: "Dublin", countryCode: "372",
    isoCode: "IE", isoAlpha3: "IRL", macLanguage: "en-IE", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    IRL = 88,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Israel", nativeName: "State of Israel", hebrewName: "Israël",
    frenchName: "État d'Israël", capital: "Jerusalem", countryCode: "376",
    isoCode: "IL", isoAlpha3: "ISR", macLanguage: "he-IL", currency: Currency.ILS, cultureRegion: CultureRegion.APAC)]
    ISR = 89,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Italy", nativeName: "Italian Republic", hebrewName: "Italie",
    frenchName: "République italienne", capital: "Rome", countryCode: "380",
    isoCode: "IT", isoAlpha3: "ITA", macLanguage: "it-IT", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    ITA = 90,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Jamaica", nativeName: "Jamaica", hebrewName: "Jamaïque",
    frenchName: "Jamaïque", capital: "Kingston", countryCode: "388",
    isoCode: "JM", isoAlpha3: "JAM", macLanguage: "en-JM", currency: Currency.JMD, cultureRegion: CultureRegion.LatinAmerica)]
    JAM = 91,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Japan", nativeName: "Japan", hebrewName: "Japon",
    frenchName: "Japon", capital: "Tokyo", countryCode: "392",
    isoCode: "JP", isoAlpha3: "JPN", macLanguage: "ja-JP", currency: Currency.JPY, cultureRegion: CultureRegion.APAC)]
    JPN = 92,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Jersey", nativeName: "Bailiwick of Jersey", hebrewName: "Jersey",
    frenchName: "Bailliage de Jersey", capital: "Saint Helier", countryCode: "832",
    isoCode: "JE", isoAlpha3: "JEY", macLanguage: "en-JE", currency: Currency.GBP, cultureRegion: CultureRegion.Europe)]
    JEY = 93,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Jordan", nativeName: "Hashemite Kingdom of Jordan", hebrewName: "Jordanie",
    frenchName: "Royaume hachémite de Jordanie", capital: "Amman", countryCode: "400",
    isoCode: "JO", isoAlpha3: "JOR", macLanguage: "ar-JO", currency: Currency.JOD, cultureRegion: CultureRegion.APAC)]
    JOR = 94,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Kazakhstan", nativeName: "Republic of Kazakhstan", hebrewName: "Kazakhstan",
    frenchName: "République du Kazakhstan", capital: "Astana", countryCode: "398",
    isoCode: "KZ", isoAlpha3: "KAZ", macLanguage: "kk-KZ", currency: Currency.KZT, cultureRegion: CultureRegion.APAC)]
    KAZ = 95,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Kenya", nativeName: "Republic of Kenya", hebrewName: "Kenya",
    frenchName: "République du Kenya", capital: "Nairobi", countryCode: "404",
    isoCode: "KE", isoAlpha3: "KEN", macLanguage: "sw-KE", currency: Currency.KES, cultureRegion: CultureRegion.Africa)]
    KEN = 96,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Kiribati", nativeName: "Independent and Sovereign Republic of Kiribati", hebrewName: "Kiribati",
    frenchName: "République de Kiribati", capital: "South Tarawa", countryCode: "296",
    isoCode: "KI", isoAlpha3: "KIR", macLanguage: "en-KI", currency: Currency.AUD, cultureRegion: CultureRegion.APAC)]
    KIR = 97,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Korea, Republic of", nativeName: "Republic of Korea", hebrewName: "Corée, République de",
    frenchName: "République de Corée", capital: "Seoul", countryCode: "410",
    isoCode: "KR", isoAlpha3: "KOR", macLanguage: "ko-KR", currency: Currency.KRW, cultureRegion: CultureRegion.APAC)]
    KOR = 98,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Kuwait", nativeName: "State of Kuwait", hebrewName: "Koweït",
    frenchName: "État du Koweït", capital: "Kuwait City", countryCode: "414",
    isoCode: "KW", isoAlpha3: "KWT", macLanguage: "ar-KW", currency: Currency.KWD, cultureRegion: CultureRegion.APAC)]
    KWT = 99,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Kyrgyzstan", nativeName: "Kyrgyz Republic", hebrewName: "Kirghizistan",
    frenchName: "République kirghize", capital: "Bishkek", countryCode: "417",
    isoCode: "KG", isoAlpha3: "KGZ", macLanguage: "ky-KG", currency: Currency.KGS, cultureRegion: CultureRegion.APAC)]
    KGZ = 100,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Lao", nativeName: "Lao People's Democratic Republic", hebrewName: "Lao",
    frenchName: "République démocratique populaire lao", capital: "Vientiane", countryCode: "418",
    isoCode: "LA", isoAlpha3: "LAO", macLanguage: "lo-LA", currency: Currency.LAK, cultureRegion: CultureRegion.APAC)]
    LAO = 101,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Latvia", nativeName: "Republic of Latvia", hebrewName: "Lettonie",
    frenchName: "République de Lettonie", capital: "Riga", countryCode: "428",
    isoCode: "LV", isoAlpha3: "LVA", macLanguage: "lv-LV", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    LVA = 102,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Lebanon", nativeName: "Lebanese Republic", hebrewName: "Liban",
    frenchName: "République libanaise", capital: "Beirut", countryCode: "422",
    isoCode: "LB", isoAlpha3: "LBN", macLanguage: "ar-LB", currency: Currency.LBP, cultureRegion: CultureRegion.APAC)]
    LBN = 103,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Lesotho", nativeName: "Kingdom of Lesotho", hebrewName: "Lesotho",
    frenchName: "Royaume du Lesotho", capital: "Maseru", countryCode: "426",
    isoCode: "LS", isoAlpha3: "LSO", macLanguage: "en-LS", currency: Currency.LSL, cultureRegion: CultureRegion.Africa)]
    LSO = 104,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Liberia", nativeName: "Republic of Liberia", hebrewName: "Libéria",
    frenchName: "République du Libéria", capital: "Monrovia", countryCode: "430",
    isoCode: "LR", isoAlpha3: "LBR", macLanguage: "en-LR", currency: Currency.LRD, cultureRegion: CultureRegion.Africa)]
    LBR = 105,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Libya", nativeName: "State of Libya", hebrewName: "Libye",
    frenchName: "Grande République arabe libyenne populaire et socialiste", capital: "Tripoli", countryCode: "434",
    isoCode: "LY", isoAlpha3: "LBY", macLanguage: "ar-LY", currency: Currency.LYD, cultureRegion: CultureRegion.APAC)]
    LBY = 106,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Liechtenstein", nativeName: "Principality of Liechtenstein", hebrewName: "Liechtenstein",
    frenchName: "Principauté du Liechtenstein", capital: "Vaduz", countryCode: "438",
    isoCode: "LI", isoAlpha3: "LIE", macLanguage: "de-LI", currency: Currency.CHF, cultureRegion: CultureRegion.Europe)]
    LIE = 107,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Lithuania", nativeName: "Republic of Lithuania", hebrewName: "Lituanie",
    frenchName: "République de Lituanie", capital: "Vilnius", countryCode: "440",
    isoCode: "LT", isoAlpha3: "LTU", macLanguage: "lt-LT", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    LTU = 108,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Luxembourg", nativeName: "Grand Duchy of Luxembourg", hebrewName: "Luxembourg",
    frenchName: "Grand-Duché de Luxembourg", capital: "Luxembourg", countryCode: "442",
    isoCode: "LU", isoAlpha3: "LUX", macLanguage: "fr-LU", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    LUX = 109,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Macao", nativeName: "Macao Special Administrative Region of the People's Republic of China", hebrewName: "Macao",
    frenchName: "Région administrative spéciale de Macao de la République populaire de Chine", capital: "", countryCode: "446",
    isoCode: "MO", isoAlpha3: "MAC", macLanguage: "zh-MO", currency: Currency.MOP, cultureRegion: CultureRegion.APAC)]
    MAC = 110,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Madagascar", nativeName: "Republic of Madagascar", hebrewName: "Madagascar",
    frenchName: "République de Madagascar", capital: "Antananarivo", countryCode: "450",
    isoCode: "MG", isoAlpha3: "MDG", macLanguage: "mg-MG", currency: Currency.MGA, cultureRegion: CultureRegion.Africa)]
    MDG = 111,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Malawi", nativeName: "Republic of Malawi", hebrewName: "Malawi",
    frenchName: "République du Malawi", capital: "Lilongwe", countryCode: "454",
    isoCode: "MW", isoAlpha3: "MWI", macLanguage: "en-MW", currency: Currency.MWK, cultureRegion: CultureRegion.Africa)]
    MWI = 112,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Malaysia", nativeName: "Malaysia", hebrewName: "Malaisie",
    frenchName: "Fédération de Malaisie", capital: "Kuala Lumpur", countryCode: "458",
    isoCode: "MY", isoAlpha3: "MYS", macLanguage: "ms-MY", currency: Currency.MYR, cultureRegion: CultureRegion.APAC)]
    MYS = 113,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Maldives", nativeName: "Republic of the Maldives", hebrewName: "Maldives",
    frenchName: "République des Maldives", capital: "Malé", countryCode: "462",
    isoCode: "MV", isoAlpha3: "MDV", macLanguage: "dv-MV", currency: Currency.MVR, cultureRegion: CultureRegion.APAC)]
    MDV = 114,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mali", nativeName: "Republic of Mali", hebrewName: "Mali",
    frenchName: "République du Mali", capital: "Bamako", countryCode: "466",
    isoCode: "ML", isoAlpha3: "MLI", macLanguage: "fr-ML", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    MLI = 115,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Malta", nativeName: "Republic of Malta", hebrewName: "Malte",
    frenchName: "République de Malte", capital: "Valletta", countryCode: "470",
    isoCode: "MT", isoAlpha3: "MLT", macLanguage: "mt-MT", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    MLT = 116,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Martinique", nativeName: "Martinique", hebrewName: "Martinique",
    frenchName: "Martinique", capital: "Fort-de-France", countryCode: "474",
    isoCode: "MQ", isoAlpha3: "MTQ", macLanguage: "fr-MQ", currency: Currency.EUR, cultureRegion: CultureRegion.LatinAmerica)]
    MTQ = 117,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mauritania", nativeName: "Islamic Republic of Mauritania", hebrewName: "Mauritanie",
    frenchName: "République islamique de Mauritanie", capital: "Nouakchott", countryCode: "478",
    isoCode: "MR", isoAlpha3: "MRT", macLanguage: "ar-MR", currency: Currency.MRO, cultureRegion: CultureRegion.Africa)]
    MRT = 118,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mauritius", nativeName: "Republic of Mauritius", hebrewName: "Maurice",
    frenchName: "République de Maurice", capital: "Port Louis", countryCode: "480",
    isoCode: "MU", isoAlpha3: "MUS", macLanguage: "fr-MU", currency: Currency.MUR, cultureRegion: CultureRegion.Africa)]
    MUS = 119,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mayotte", nativeName: "Department of Mayotte", hebrewName: "Mayotte",
    frenchName: "Département de Mayotte", capital: "Mamoudzou", countryCode: "175",
    isoCode: "YT", isoAlpha3: "MYT", macLanguage: "fr-YT", currency: Currency.EUR, cultureRegion: CultureRegion.Africa)]
    MYT = 120,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mexico", nativeName: "United Mexican States", hebrewName: "Mexique",
    frenchName: "États-Unis du Mexique", capital: "Mexico City", countryCode: "484",
    isoCode: "MX", isoAlpha3: "MEX", macLanguage: "es-MX", currency: Currency.MXN, cultureRegion: CultureRegion.LatinAmerica)]
    MEX = 121,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Micronesia", nativeName: "Federated States of Micronesia", hebrewName: "Micronésie",
    frenchName: "États fédérés de Micronésie", capital: "Palikir", countryCode: "583",
    isoCode: "FM", isoAlpha3: "FSM", macLanguage: "en-FM", currency: Currency.USD, cultureRegion: CultureRegion.APAC)]
    FSM = 122,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Moldova", nativeName: "Republic of Moldova", hebrewName: "Moldavie",
    frenchName: "République de Moldavie", capital: "Chișinău", countryCode: "498",
    isoCode: "MD", isoAlpha3: "MDA", macLanguage: "ro-MD", currency: Currency.MDL, cultureRegion: CultureRegion.Europe)]
    MDA = 123,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Monaco", nativeName: "Principality of Monaco", hebrewName: "Monaco",
    frenchName: "Principauté de Monaco", capital: "Monaco", countryCode: "492",
    isoCode: "MC", isoAlpha3: "MCO", macLanguage: "fr-MC", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    MCO = 124,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mongolia", nativeName: "Mongolia", hebrewName: "Mongolie",
    frenchName: "Mongolie", capital: "Ulan Bator", countryCode: "496",
    isoCode: "MN", isoAlpha3: "MNG", macLanguage: "mn-MN", currency: Currency.MNT, cultureRegion: CultureRegion.APAC)]
    MNG = 125,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Montenegro", nativeName: "Montenegro", hebrewName: "Monténégro",
    frenchName: "Monténégro", capital: "Podgorica", countryCode: "499",
    isoCode: "ME", isoAlpha3: "MNE", macLanguage: "sr-ME", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    MNE = 126,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Montserrat", nativeName: "Montserrat", hebrewName: "Montserrat",
    frenchName: "Montserrat", capital: "Plymouth", countryCode: "500",
    isoCode: "MS", isoAlpha3: "MSR", macLanguage: "en-MS", currency: Currency.XCD, cultureRegion: CultureRegion.LatinAmerica)]
    MSR = 127,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Morocco", nativeName: "Kingdom of Morocco", hebrewName: "Maroc",
    frenchName: "Royaume du Maroc", capital: "Rabat", countryCode: "504",
    isoCode: "MA", isoAlpha3: "MAR", macLanguage: "fr-MA", currency: Currency.MAD, cultureRegion: CultureRegion.MENA)]
    MAR = 128,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Mozambique", nativeName: "Republic of Mozambique", hebrewName: "Mozambique",
    frenchName: "République du Mozambique", capital: "Maputo", countryCode: "508",
    isoCode: "MZ", isoAlpha3: "MOZ", macLanguage: "pt-MZ", currency: Currency.MZN, cultureRegion: CultureRegion.Africa)]
    MOZ = 129,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Myanmar", nativeName: "Republic of the Union of Myanmar", hebrewName: "Myanmar",
    frenchName: "République de l'Union du Myanmar", capital: "Naypyidaw", countryCode: "104",
    isoCode: "MM", isoAlpha3: "MMR", macLanguage: "my-MM", currency: Currency.MMK, cultureRegion: CultureRegion.APAC)]
    MMR = 130,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Namibia", nativeName: "Republic of Namibia", hebrewName: "Namibie",
    frenchName: "République de Namibie", capital: "Windhoek", countryCode: "516",
    isoCode: "NA", isoAlpha3: "NAM", macLanguage: "en-NA", currency: Currency.NAD, cultureRegion: CultureRegion.Africa)]
    NAM = 131,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Nauru", nativeName: "Republic of Nauru", hebrewName: "Nauru",
    frenchName: "République de Nauru", capital: "Yaren", countryCode: "520",
    isoCode: "NR", isoAlpha3: "NRU", macLanguage: "en-NR", currency: Currency.AUD, cultureRegion: CultureRegion.APAC)]
    NRU = 132,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Nepal", nativeName: "Federal Democratic Republic of Nepal", hebrewName: "Népal",
    frenchName: "République du Népal", capital: "Kathmandu", countryCode: "524",
    isoCode: "NP", isoAlpha3: "NPL", macLanguage: "ne-NP", currency: Currency.NPR, cultureRegion: CultureRegion.APAC)]
    NPL = 133,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Netherlands", nativeName: "Kingdom of the Netherlands", hebrewName: "Pays-Bas",
    frenchName: "Pays-Bas", capital: "Amsterdam", countryCode: "528",
    isoCode: "NL", isoAlpha3: "NLD", macLanguage: "nl-NL", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    NLD = 134,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "New Caledonia", nativeName: "New Caledonia", hebrewName: "Nouvelle-Calédonie",
    frenchName: "Nouvelle-Calédonie", capital: "Nouméa", countryCode: "540",
    isoCode: "NC", isoAlpha3: "NCL", macLanguage: "fr-NC", currency: Currency.XPF, cultureRegion: CultureRegion.LatinAmerica)]
    NCL = 135,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "New Zealand", nativeName: "New Zealand", hebrewName: "Nouvelle-Zélande",
    frenchName: "Nouvelle-Zélande", capital: "Wellington", countryCode: "554",
    isoCode: "NZ", isoAlpha3: "NZL", macLanguage: "en-NZ", currency: Currency.NZD, cultureRegion: CultureRegion.APAC)]
    NZL = 136,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Nicaragua", nativeName: "Republic of Nicaragua", hebrewName: "Nicaragua",
    frenchName: "République du Nicaragua", capital: "Managua", countryCode: "558",
    isoCode: "NI", isoAlpha3: "NIC", macLanguage: "es-NI", currency: Currency.NIO, cultureRegion: CultureRegion.LatinAmerica)]
    NIC = 137,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Niger", nativeName: "Republic of Niger", hebrewName: "Niger",
    frenchName: "République du Niger", capital: "Niamey", countryCode: "562",
    isoCode: "NE", isoAlpha3: "NER", macLanguage: "fr-NE", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    NER = 138,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Nigeria", nativeName: "Federal Republic of Nigeria", hebrewName: "Nigeria",
    frenchName: "République fédérale du Nigeria", capital: "Abuja", countryCode: "566",
    isoCode: "NG", isoAlpha3: "NGA", macLanguage: "en-NG", currency: Currency.NGN, cultureRegion: CultureRegion.Africa)]
    NGA = 139,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Niue", nativeName: "Niue", hebrewName: "Nioué",
    frenchName: "Niue", capital: "Alofi", countryCode: "570",
    isoCode: "NU", isoAlpha3: "NIU", macLanguage: "en-NU", currency: Currency.NZD, cultureRegion: CultureRegion.APAC)]
    NIU = 140,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "North Macedonia", nativeName: "Republic of North Macedonia", hebrewName: "Macédoine du Nord",
    frenchName: "République de Macédoine du Nord", capital: "Skopje", countryCode: "807",
    isoCode: "MK", isoAlpha3: "MKD", macLanguage: "mk-MK", currency: Currency.MKD, cultureRegion: CultureRegion.Europe)]
    MKD = 141,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Norway", nativeName: "Kingdom of Norway", hebrewName: "Norvège",
    frenchName: "Royaume de Norvège", capital: "Oslo", countryCode: "578",
    isoCode: "NO", isoAlpha3: "NOR", macLanguage: "nb-NO", currency: Currency.NOK, cultureRegion: CultureRegion.Europe)]
    NOR = 142,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Oman", nativeName: "Sultanate of Oman", hebrewName: "Oman",
    frenchName: "Sultanat d'Oman", capital: "Muscat", countryCode: "512",
    isoCode: "OM", isoAlpha3: "OMN", macLanguage: "ar-OM", currency: Currency.OMR, cultureRegion: CultureRegion.APAC)]
    OMN = 143,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Pakistan", nativeName: "Islamic Republic of Pakistan", hebrewName: "Pakistan",
    frenchName: "République islamique du Pakistan", capital: "Islamabad", countryCode: "586",
    isoCode: "PK", isoAlpha3: "PAK", macLanguage: "ur-PK", currency: Currency.PKR, cultureRegion: CultureRegion.APAC)]
    PAK = 144,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Palau", nativeName: "Republic of Palau", hebrewName: "Palaos",
    frenchName: "République des Palaos (Palau)", capital: "Ngerulmud", countryCode: "585",
    isoCode: "PW", isoAlpha3: "PLW", macLanguage: "en-PW", currency: Currency.USD, cultureRegion: CultureRegion.APAC)]
    PLW = 145,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Palestine", nativeName: "State of Palestine", hebrewName: "Palestine",
    frenchName: "État de Palestine", capital: "Ramallah", countryCode: "275",
    isoCode: "PS", isoAlpha3: "PSE", macLanguage: "ar-PS", currency: Currency.ILS, cultureRegion: CultureRegion.MENA)]
    PSE = 146,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Panama", nativeName: "Republic of Panama", hebrewName: "Panama",
    frenchName: "République du Panama", capital: "Panama City", countryCode: "591",
    isoCode: "PA", isoAlpha3: "PAN", macLanguage: "es-PA", currency: Currency.PAB, cultureRegion: CultureRegion.LatinAmerica)]
    PAN = 147,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Papua New Guinea", nativeName: "Independent State of Papua New Guinea", hebrewName: "Papouasie-Nouvelle-Guinée",
    frenchName: "État indépendant de Papouasie-Nouvelle-Guinée", capital: "Port Moresby", countryCode: "598",
    isoCode: "PG", isoAlpha3: "PNG", macLanguage: "en-PG", currency: Currency.PGK, cultureRegion: CultureRegion.APAC)]
    PNG = 148,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Paraguay", nativeName: "Republic of Paraguay", hebrewName: "Paraguay",
    frenchName: "République du Paraguay", capital: "Asunción", countryCode: "600",
    isoCode: "PY", isoAlpha3: "PRY", macLanguage: "es-PY", currency: Currency.PYG, cultureRegion: CultureRegion.LatinAmerica)]
    PRY = 149,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Peru", nativeName: "Republic of Peru", hebrewName: "Pérou",
    frenchName: "République du Pérou", capital: "Lima", countryCode: "604",
    isoCode: "PE", isoAlpha3: "PER", macLanguage: "es-PE", currency: Currency.PEN, cultureRegion: CultureRegion.LatinAmerica)]
    PER = 150,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Philippines", nativeName: "Republic of the Philippines", hebrewName: "Philippines",
    frenchName: "République des Philippines", capital: "Manila", countryCode: "608",
    isoCode: "PH", isoAlpha3: "PHL", macLanguage: "fil-PH", currency: Currency.PHP, cultureRegion: CultureRegion.APAC)]
    PHL = 151,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Pitcairn", nativeName: "Pitcairn Group of Islands", hebrewName: "Pitcairn",
    frenchName: "Groupe d'îles Pitcairn", capital: "Adamstown", countryCode: "612",
    isoCode: "PN", isoAlpha3: "PCN", macLanguage: "en-PN", currency: Currency.NZD, cultureRegion: CultureRegion.APAC)]
    PCN = 152,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Poland", nativeName: "Republic of Poland", hebrewName: "Pologne",
    frenchName: "République de Pologne", capital: "Warsaw", countryCode: "616",
    isoCode: "PL", isoAlpha3: "POL", macLanguage: "pl-PL", currency: Currency.PLN, cultureRegion: CultureRegion.Europe)]
    POL = 153,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Portugal", nativeName: "Portuguese Republic", hebrewName: "Portugal",
    frenchName: "République portugaise", capital: "Lisbon", countryCode: "620",
    isoCode: "PT", isoAlpha3: "PRT", macLanguage: "pt-PT", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    PRT = 154,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Puerto Rico", nativeName: "Commonwealth of Puerto Rico", hebrewName: "Porto Rico",
    frenchName: "Porto Rico", capital: "San Juan", countryCode: "630",
    isoCode: "PR", isoAlpha3: "PRI", macLanguage: "es-PR", currency: Currency.USD, cultureRegion: CultureRegion.LatinAmerica)]
    PRI = 155,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Qatar", nativeName: "State of Qatar", hebrewName: "Qatar",
    frenchName: "État du Qatar", capital: "Doha", countryCode: "634",
    isoCode: "QA", isoAlpha3: "QAT", macLanguage: "ar-QA", currency: Currency.QAR, cultureRegion: CultureRegion.APAC)]
    QAT = 156,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Réunion", nativeName: "Réunion Island", hebrewName: "Réunion",
    frenchName: "Ile de la Réunion", capital: "Saint-Denis", countryCode: "638",
    isoCode: "RE", isoAlpha3: "REU", macLanguage: "fr-RE", currency: Currency.EUR, cultureRegion: CultureRegion.Africa)]
    REU = 157,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Romania", nativeName: "Romania", hebrewName: "Roumanie",
    frenchName: "Roumanie", capital: "Bucharest", countryCode: "642",
    isoCode: "RO", isoAlpha3: "ROU", macLanguage: "ro-RO", currency: Currency.RON, cultureRegion: CultureRegion.Europe)]
    ROU = 158,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Russian Federation", nativeName: "Russian Federation", hebrewName: "Fédération de Russie",
    frenchName: "Fédération de Russie", capital: "Moscow", countryCode: "643",
    isoCode: "RU", isoAlpha3: "RUS", macLanguage: "ru-RU", currency: Currency.RUB, cultureRegion: CultureRegion.Europe)]
    RUS = 159,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Rwanda", nativeName: "Republic of Rwanda", hebrewName: "Rwanda",
    frenchName: "République rwandaise", capital: "Kigali", countryCode: "646",
    isoCode: "RW", isoAlpha3: "RWA", macLanguage: "rw-RW", currency: Currency.RWF, cultureRegion: CultureRegion.Africa)]
    RWA = 160,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Sao Tome and Principe", nativeName: "Democratic Republic of São Tomé and Príncipe", hebrewName: "Sao Tomé-et-Principe",
    frenchName: "République démocratique de São Tomé et Príncipe", capital: "São Tomé", countryCode: "678",
    isoCode: "ST", isoAlpha3: "STP", macLanguage: "pt-ST", currency: Currency.STN, cultureRegion: CultureRegion.Africa)]
    STP = 161,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Saudi Arabia", nativeName: "Kingdom of Saudi Arabia", hebrewName: "Arabie saoudite",
    frenchName: "Royaume d'Arabie Saoudite", capital: "Riyadh", countryCode: "682",
    isoCode: "SA", isoAlpha3: "SAU", macLanguage: "ar-SA", currency: Currency.SAR, cultureRegion: CultureRegion.APAC)]
    SAU = 162,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Senegal", nativeName: "Republic of Senegal", hebrewName: "Sénégal",
    frenchName: "République du Sénégal", capital: "Dakar", countryCode: "686",
    isoCode: "SN", isoAlpha3: "SEN", macLanguage: "fr-SN", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    SEN = 163,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Serbia", nativeName: "Republic of Serbia", hebrewName: "Serbie",
    frenchName: "République de Serbie", capital: "Belgrade", countryCode: "688",
    isoCode: "RS", isoAlpha3: "SRB", macLanguage: "sr-RS", currency: Currency.RSD, cultureRegion: CultureRegion.Europe)]
    SRB = 164,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Seychelles", nativeName: "Republic of Seychelles", hebrewName: "Seychelles",
    frenchName: "République des Seychelles", capital: "Victoria", countryCode: "690",
    isoCode: "SC", isoAlpha3: "SYC", macLanguage: "fr-SC", currency: Currency.SCR, cultureRegion: CultureRegion.Africa)]
    SYC = 165,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Sierra Leone", nativeName: "Republic of Sierra Leone", hebrewName: "Sierra Leone",
    frenchName: "République de Sierra Leone", capital: "Freetown", countryCode: "694",
    isoCode: "SL", isoAlpha3: "SLE", macLanguage: "en-SL", currency: Currency.SLL, cultureRegion: CultureRegion.Africa)]
    SLE = 166,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Singapore", nativeName: "Republic of Singapore", hebrewName: "Singapour",
    frenchName: "République de Singapour", capital: "Singapore", countryCode: "702",
    isoCode: "SG", isoAlpha3: "SGP", macLanguage: "en-SG", currency: Currency.SGD, cultureRegion: CultureRegion.APAC)]
    SGP = 167,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Slovakia", nativeName: "Slovak Republic", hebrewName: "Slovaquie",
    frenchName: "République slovaque", capital: "Bratislava", countryCode: "703",
    isoCode: "SK", isoAlpha3: "SVK", macLanguage: "sk-SK", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    SVK = 168,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Slovenia", nativeName: "Republic of Slovenia", hebrewName: "Slovénie",
    frenchName: "République de Slovénie", capital: "Ljubljana", countryCode: "705",
    isoCode: "SI", isoAlpha3: "SVN", macLanguage: "sl-SI", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    SVN = 169,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Somalia", nativeName: "Federal Republic of Somalia", hebrewName: "Somalie",
    frenchName: "République fédérale de Somalie", capital: "Mogadishu", countryCode: "706",
    isoCode: "SO", isoAlpha3: "SOM", macLanguage: "so-SO", currency: Currency.SOS, cultureRegion: CultureRegion.APAC)]
    SOM = 170,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "South Africa", nativeName: "Republic of South Africa", hebrewName: "Afrique du Sud",
    frenchName: "République d'Afrique du Sud", capital: "Pretoria", countryCode: "710",
    isoCode: "ZA", isoAlpha3: "ZAF", macLanguage: "en-ZA", currency: Currency.ZAR, cultureRegion: CultureRegion.Africa)]
    ZAF = 171,


    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "South Sudan", nativeName: "Republic of South Sudan", hebrewName: "Soudan du Sud",
    frenchName: "République du Soudan du Sud", capital: "Juba", countryCode: "728",
    isoCode: "SS", isoAlpha3: "SSD", macLanguage: "en-SS", currency: Currency.SSP, cultureRegion: CultureRegion.Africa)]
    SSD = 172,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Spain", nativeName: "Kingdom of Spain", hebrewName: "Espagne",
    frenchName: "Royaume d'Espagne", capital: "Madrid", countryCode: "724",
    isoCode: "ES", isoAlpha3: "ESP", macLanguage: "es-ES", currency: Currency.EUR, cultureRegion: CultureRegion.Europe)]
    ESP = 173,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Sri Lanka", nativeName: "Democratic Socialist Republic of Sri Lanka", hebrewName: "Sri Lanka",
    frenchName: "République démocratique socialiste du Sri Lanka", capital: "Colombo", countryCode: "144",
    isoCode: "LK", isoAlpha3: "LKA", macLanguage: "si-LK", currency: Currency.LKR, cultureRegion: CultureRegion.APAC)]
    LKA = 174,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Sudan", nativeName: "Republic of the Sudan", hebrewName: "Soudan",
    frenchName: "République du Soudan", capital: "Khartoum", countryCode: "729",
    isoCode: "SD", isoAlpha3: "SDN", macLanguage: "ar-SD", currency: Currency.SDG, cultureRegion: CultureRegion.Africa)]
    SDN = 175,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Sweden", nativeName: "Kingdom of Sweden", hebrewName: "Suède",
    frenchName: "Royaume de Suède", capital: "Stockholm", countryCode: "752",
    isoCode: "SE", isoAlpha3: "SWE", macLanguage: "sv-SE", currency: Currency.SEK, cultureRegion: CultureRegion.Europe)]
    SWE = 176,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Switzerland", nativeName: "Swiss Confederation", hebrewName: "Suisse",
    frenchName: "Confédération suisse", capital: "Bern", countryCode: "756",
    isoCode: "CH", isoAlpha3: "CHE", macLanguage: "de-CH", currency: Currency.CHF, cultureRegion: CultureRegion.Europe)]
    CHE = 177,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Syria", nativeName: "Syrian Arab Republic", hebrewName: "Syrie",
    frenchName: "République arabe syrienne", capital: "Damascus", countryCode: "760",
    isoCode: "SY", isoAlpha3: "SYR", macLanguage: "ar-SY", currency: Currency.SYP, cultureRegion: CultureRegion.APAC)]
    SYR = 178,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Taiwan", nativeName: "Republic of China (Taiwan)", hebrewName: "Taïwan",
    frenchName: "République de Chine (Taïwan)", capital: "Taipei", countryCode: "158",
    isoCode: "TW", isoAlpha3: "TWN", macLanguage: "zh-TW", currency: Currency.TWD, cultureRegion: CultureRegion.APAC)]
    TWN = 179,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Tajikistan", nativeName: "Republic of Tajikistan", hebrewName: "Tadjikistan",
    frenchName: "République du Tadjikistan", capital: "Dushanbe", countryCode: "762",
    isoCode: "TJ", isoAlpha3: "TJK", macLanguage: "tg-TJ", currency: Currency.TJS, cultureRegion: CultureRegion.APAC)]
    TJK = 180,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Tanzania", nativeName: "United Republic of Tanzania", hebrewName: "Tanzanie",
    frenchName: "République -Unie de Tanzanie", capital: "Dodoma", countryCode: "834",
    isoCode: "TZ", isoAlpha3: "TZA", macLanguage: "sw-TZ", currency: Currency.TZS, cultureRegion: CultureRegion.Africa)]
    TZA = 181,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Thailand", nativeName: "Kingdom of Thailand", hebrewName: "Thaïlande",
    frenchName: "Royaume de Thaïlande", capital: "Bangkok", countryCode: "764",
    isoCode: "TH", isoAlpha3: "THA", macLanguage: "th-TH", currency: Currency.THB, cultureRegion: CultureRegion.APAC)]
    THA = 182,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Timor-Leste", nativeName: "Democratic Republic of Timor-Leste", hebrewName: "Timor-Leste",
    frenchName: "République démocratique du Timor oriental", capital: "Dili", countryCode: "626",
    isoCode: "TL", isoAlpha3: "TLS", macLanguage: "pt-TL", currency: Currency.USD, cultureRegion: CultureRegion.APAC)]
    TLS = 183,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Togo", nativeName: "Togolese Republic", hebrewName: "Togo",
    frenchName: "République togolaise", capital: "Lomé", countryCode: "768",
    isoCode: "TG", isoAlpha3: "TGO", macLanguage: "fr-TG", currency: Currency.XOF, cultureRegion: CultureRegion.Africa)]
    TGO = 184,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Tunisia", nativeName: "Tunisian Republic", hebrewName: "Tunisie",
    frenchName: "République tunisienne", capital: "Tunis", countryCode: "788",
    isoCode: "TN", isoAlpha3: "TUN", macLanguage: "fr-TN", currency: Currency.TND, cultureRegion: CultureRegion.MENA)]
    TUN = 185,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Turkey", nativeName: "Republic of Türkiye", hebrewName: "Turquie",
    frenchName: "République de Turquie", capital: "Ankara", countryCode: "792",
    isoCode: "TR", isoAlpha3: "TUR", macLanguage: "tr-TR", currency: Currency.TRY, cultureRegion: CultureRegion.Europe)]
    TUR = 186,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Turkmenistan", nativeName: "Turkmenistan", hebrewName: "Turkménistan",
    frenchName: "Turkménistan", capital: "Ashgabat", countryCode: "795",
    isoCode: "TM", isoAlpha3: "TKM", macLanguage: "tk-TM", currency: Currency.TMT, cultureRegion: CultureRegion.APAC)]
    TKM = 187,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Uganda", nativeName: "Republic of Uganda", hebrewName: "Ouganda",
    frenchName: "République de l'Ouganda", capital: "Kampala", countryCode: "800",
    isoCode: "UG", isoAlpha3: "UGA", macLanguage: "sw-UG", currency: Currency.UGX, cultureRegion: CultureRegion.Africa)]
    UGA = 188,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Ukraine", nativeName: "Ukraine", hebrewName: "Ukraine",
    frenchName: "Ukraine", capital: "Kyiv", countryCode: "804",
    isoCode: "UA", isoAlpha3: "UKR", macLanguage: "uk-UA", currency: Currency.UAH, cultureRegion: CultureRegion.Europe)]
    UKR = 189,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "United Arab Emirates", nativeName: "United Arab Emirates", hebrewName: "Émirats arabes unis",
    frenchName: "Émirats arabes unis", capital: "Abu Dhabi", countryCode: "784",
    isoCode: "AE", isoAlpha3: "ARE", macLanguage: "ar-AE", currency: Currency.AED, cultureRegion: CultureRegion.APAC)]
    ARE = 190,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "United Kingdom", nativeName: "United Kingdom of Great Britain and Northern Ireland", hebrewName: "Royaume-Uni",
    frenchName: "Royaume-Uni de Grande-Bretagne et d'Irlande du Nord", capital: "London", countryCode: "826",
    isoCode: "GB", isoAlpha3: "GBR", macLanguage: "en-GB", currency: Currency.GBP, cultureRegion: CultureRegion.Europe)]
    GBR = 191,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "United States", nativeName: "United States of America", hebrewName: "États-Unis",
    frenchName: "Les états-unis d'Amérique", capital: "Washington D.C.", countryCode: "840",
    isoCode: "US", isoAlpha3: "USA", macLanguage: "en-US", currency: Currency.USD, cultureRegion: CultureRegion.NorthAmerica)]
    USA = 192,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Uruguay", nativeName: "Oriental Republic of Uruguay", hebrewName: "Uruguay",
    frenchName: "République orientale de l'Uruguay", capital: "Montevideo", countryCode: "858",
    isoCode: "UY", isoAlpha3: "URY", macLanguage: "es-UY", currency: Currency.UYU, cultureRegion: CultureRegion.LatinAmerica)]
    URY = 193,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Uzbekistan", nativeName: "Republic of Uzbekistan", hebrewName: "Ouzbékistan",
    frenchName: "République d'Ouzbékistan", capital: "Tashkent", countryCode: "860",
    isoCode: "UZ", isoAlpha3: "UZB", macLanguage: "uz-UZ", currency: Currency.UZS, cultureRegion: CultureRegion.APAC)]
    UZB = 194,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Vanuatu", nativeName: "Republic of Vanuatu", hebrewName: "Vanuatu",
    frenchName: "République de Vanuatu", capital: "Port Vila", countryCode: "548",
    isoCode: "VU", isoAlpha3: "VUT", macLanguage: "bi-VU", currency: Currency.VUV, cultureRegion: CultureRegion.APAC)]
    VUT = 195,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Venezuela", nativeName: "Bolivarian Republic of Venezuela", hebrewName: "Venezuela",
    frenchName: "République bolivarienne du Venezuela", capital: "Caracas", countryCode: "862",
    isoCode: "VE", isoAlpha3: "VEN", macLanguage: "es-VE", currency: Currency.VEF, cultureRegion: CultureRegion.LatinAmerica)]
    VEN = 196,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Viet Nam", nativeName: "Socialist Republic of Vietnam", hebrewName: "Viet Nam",
    frenchName: "République socialiste du Viêt Nam", capital: "Hanoi", countryCode: "704",
    isoCode: "VN", isoAlpha3: "VNM", macLanguage: "vi-VN", currency: Currency.VND, cultureRegion: CultureRegion.APAC)]
    VNM = 197,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Yemen", nativeName: "Republic of Yemen", hebrewName: "Yémen",
    frenchName: "République du Yémen", capital: "Sana'a", countryCode: "887",
    isoCode: "YE", isoAlpha3: "YEM", macLanguage: "ar-YE", currency: Currency.YER, cultureRegion: CultureRegion.APAC)]
    YEM = 198,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Zambia", nativeName: "Republic of Zambia", hebrewName: "Zambie",
    frenchName: "République de Zambie", capital: "Lusaka", countryCode: "894",
    isoCode: "ZM", isoAlpha3: "ZMB", macLanguage: "en-ZM", currency: Currency.ZMW, cultureRegion: CultureRegion.Africa)]
    ZMB = 199,

    /// <summary>
    /// Culture settings
    /// </summary>
    [Culture(name: "Zimbabwe", nativeName: "Republic of Zimbabwe", hebrewName: "Zimbabwe",
    frenchName: "République du Zimbabwe", capital: "Harare", countryCode: "716",
    isoCode: "ZW", isoAlpha3: "ZWE", macLanguage: "sn-ZW", currency: Currency.ZWL, cultureRegion: CultureRegion.Africa)]
    ZWE = 200,

}
