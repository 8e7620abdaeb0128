/*
 * Gives each currency a fixed integer, its numeric code, and tags every member with a
 * CurrencyAttribute holding a name text and a symbol text, plus a decimal-places value for EUR and
 * USD. Stored data keeps only the integer, so EUR is kept as 978 and USD as 840, while text for
 * display comes from the attribute on the member. Symbols repeat widely, with "$" alone on more
 * than twenty members, so the member or its value identifies a currency, not its symbol.
 * Enum.GetValues returns members sorted by value, not in declared order, so Default (0) comes
 * first and ALL (8) second.
 */
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Culture;

/// <summary>
/// Values are the numeric currency codes, so stored or serialized values must never be renumbered;
/// Default is 0 and is not a currency.
/// </summary>
public enum Currency
{
    [Currency("Default", "Default")]
    Default = 0,
    /// <summary>
    /// A cast such as (Currency)123 compiles and runs even though no member has the value 123, so a
    /// value read from storage can be checked with Enum.IsDefined before its attribute is looked
    /// up.
    /// </summary>
    [Currency("UAE Dirham", "د.إ")]
    AED = 784,
    [Currency("Afghani", "؋")]
    AFN = 971,
    /// <summary>
    /// The integer drops leading zeros, so ALL casts to 8, not to a three-digit text; any output
    /// that needs three digits must pad the value, for example with ToString("D3"), which gives
    /// 008.
    /// </summary>
    [Currency("Lek", "L")]
    ALL = 8,
    [Currency("Armenian Dram", "դր.")]
    AMD = 51,
    /// <summary>
    /// ANG and AWG both use ƒ, so the two can only be told apart by member or value.
    /// </summary>
    [Currency("Netherlands Antillean Guilder", "ƒ")]
    ANG = 532,
    [Currency("Kwanza", "Kz")]
    AOA = 973,
    [Currency("Argentine Peso", "$")]
    ARS = 32,
    [Currency("Australian Dollar", "$")]
    AUD = 36,
    [Currency("Aruban Florin", "ƒ")]
    AWG = 533,
    [Currency("Azerbaijanian Manat", "ман")]
    AZN = 944,
    [Currency("Convertible Mark", "KM")]
    BAM = 977,
    [Currency("Barbados Dollar", "$")]
    BBD = 52,
    [Currency("Taka", "৳")]
    BDT = 50,
    [Currency("Bulgarian Lev", "лв")]
    BGN = 975,
    /// <summary>
    /// This symbol is in Arabic script, like those of AED, DZD, IQD, JOD, KWD and others here;
    /// placed next to digits, right-to-left text may be reordered by bidirectional layout.
    /// </summary>
    [Currency("Bahraini Dinar", ".د.ب")]
    BHD = 48,
    [Currency("Burundi Franc", "FBu")]
    BIF = 108,
    [Currency("Bermudian Dollar", "$")]
    BMD = 60,
    [Currency("Brunei Dollar", "$")]
    BND = 96,
    [Currency("Boliviano", "$b")]
    BOB = 68,
    /// <summary>
    /// BOV carries the same name and symbol as BRL, so a lookup by name or symbol cannot tell the
    /// two apart.
    /// </summary>
    [Currency("Brazilian Real", "R$")]
    BOV = 984,
    [Currency("Brazilian Real", "R$")]
    BRL = 986,
    [Currency("Bahamian Dollar", "$")]
    BSD = 44,
    [Currency("Ngultrum", "Nu.")]
    BTN = 64,
    [Currency("Pula", "P")]
    BWP = 72,
    /// <summary>
    /// LVL, LTL, MTL, VND and ZMK sit out of alphabetical order; order in the enum does not matter
    /// because each value is set explicitly.
    /// </summary>
    [Currency("Latvian Lats", "Ls")]
    LVL = 428,
    [Currency("Lithuanian Litas", "Lt")]
    LTL = 440,
    [Currency("Malta Lira", "Lm")]
    MTL = 470,
    [Currency("Vietnam", "₫")]
    VND = 704,
    [Currency("Zambia Kwacha", "ZK")]
    ZMK = 894,
    [Currency("Belarussian Ruble", "p.")]
    BYN = 974,
    [Currency("Belize Dollar", "BZ$")]
    BZD = 84,
    [Currency("Canadian Dollar", "$")]
    CAD = 124,
    [Currency("Congolese Franc", "FC")]
    CDF = 976,
    /// <summary>
    /// CHE, CHF and CHW all carry the symbol text CHF, so three distinct codes, 947, 756 and 948,
    /// show the same symbol.
    /// </summary>
    [Currency("WIR Euro", "CHF")]
    CHE = 947,
    [Currency("Swiss Franc", "CHF")]
    CHF = 756,
    [Currency("WIR Franc", "CHF")]
    CHW = 948,
    /// <summary>
    /// CLF and CLP both show "$", as do many other members, so a symbol is not enough to tell them
    /// apart.
    /// </summary>
    [Currency("Unidad de Fomento", "$")]
    CLF = 990,
    [Currency("Chilean Peso", "$")]
    CLP = 152,
    [Currency("Yuan Renminbi", "¥")]
    CNY = 156,
    [Currency("Colombian Peso", "$")]
    COP = 170,
    [Currency("Unidad de Valor Real", "UVR")]
    COU = 970,
    [Currency("Costa Rican Colon", "₡")]
    CRC = 188,
    [Currency("Peso Convertible", "$")]
    CUC = 931,
    [Currency("Cuban Peso", "$")]
    CUP = 192,
    [Currency("Cabo Verde Escudo", "$")]
    CVE = 132,
    [Currency("Czech Koruna", "Kč")]
    CZK = 203,
    [Currency("Djibouti Franc", "Fdj")]
    DJF = 262,
    [Currency("Danish Krone", "kr")]
    DKK = 208,
    [Currency("Dominican Peso", "RD$")]
    DOP = 214,
    [Currency("Algerian Dinar", "د.ج")]
    DZD = 12,
    [Currency("Egyptian Pound", "£")]
    EGP = 818,
    [Currency("Nakfa", "Nfk")]
    ERN = 232,
    [Currency("Ethiopian Birr", "Br")]
    ETB = 230,
    /// <summary>
    /// Only EUR and USD pass a fourth argument of 2, taken as decimal places; every other entry
    /// leaves it to the attribute's default.
    /// </summary>
    [Currency("Euro", "€", null, 2)]
    EUR = 978,
    [Currency("Fiji Dollar", "$")]
    FJD = 242,
    [Currency("Falkland Islands Pound", "£")]
    FKP = 238,
    [Currency("Pound Sterling", "£")]
    GBP = 826,
    [Currency("Georgian Lari", "₾")]
    GEL = 981,
    [Currency("Ghanaian Cedi", "₵")]
    GHS = 936,
    [Currency("Gibraltar Pound", "£")]
    GIP = 292,
    [Currency("Dalasi", "D")]
    GMD = 270,
    [Currency("Guinean Franc", "FG")]
    GNF = 324,
    [Currency("Quetzal", "Q")]
    GTQ = 320,
    [Currency("Guyana Dollar", "$")]
    GYD = 328,
    [Currency("Hong Kong Dollar", "$")]
    HKD = 344,
    [Currency("Lempira", "L")]
    HNL = 340,
    [Currency("Croatian Kuna", "kn")]
    HRK = 191,
    [Currency("Gourde", "G")]
    HTG = 332,
    [Currency("Forint", "Ft")]
    HUF = 348,
    [Currency("Rupiah", "Rp")]
    IDR = 360,
    [Currency("New Israeli Sheqel", "₪")]
    ILS = 376,
    [Currency("Indian Rupee", "₹")]
    INR = 356,
    [Currency("Iraqi Dinar", "ع.د")]
    IQD = 368,
    [Currency("Iranian Rial", "﷼")]
    IRR = 364,
    [Currency("Iceland Krona", "kr")]
    ISK = 352,
    [Currency("Jamaican Dollar", "J$")]
    JMD = 388,
    [Currency("Jordanian Dinar", "د.ا")]
    JOD = 400,
    /// <summary>
    /// JPY and CNY share ¥; only their values, 392 and 156, separate them.
    /// </summary>
    [Currency("Yen", "¥")]
    JPY = 392,
    [Currency("Kenyan Shilling", "KSh")]
    KES = 404,
    [Currency("Som", "с")]
    KGS = 417,
    [Currency("Riel", "៛")]
    KHR = 116,
    [Currency("Comoro Franc", "CF")]
    KMF = 174,
    /// <summary>
    /// KPW and KRW share ₩, with values 408 and 410.
    /// </summary>
    [Currency("North Korean Won", "₩")]
    KPW = 408,
    [Currency("Won", "₩")]
    KRW = 410,
    [Currency("Kuwaiti Dinar", "د.ك")]
    KWD = 414,
    [Currency("Cayman Islands Dollar", "$")]
    KYD = 136,
    [Currency("Tenge", "〒")]
    KZT = 398,
    [Currency("Kip", "₭")]
    LAK = 418,
    [Currency("Lebanese Pound", "ل.ل")]
    LBP = 422,
    /// <summary>
    /// ₨ is shared by LKR, MUR, NPR, PKR and SCR, five members with one symbol.
    /// </summary>
    [Currency("Sri Lanka Rupee", "₨")]
    LKR = 144,
    [Currency("Liberian Dollar", "$")]
    LRD = 430,
    [Currency("Loti", "L")]
    LSL = 426,
    [Currency("Libyan Dinar", "ل.د")]
    LYD = 434,
    /// <summary>
    /// The symbol text here is the code letters themselves, as with MVR; a formatter that puts the
    /// symbol next to an amount will show those letters.
    /// </summary>
    [Currency("Moroccan Dirham", "MAD")]
    MAD = 504,
    [Currency("Moldovan Leu", "L")]
    MDL = 498,
    [Currency("Malagasy Ariary", "Ar")]
    MGA = 969,
    [Currency("Denar", "ден")]
    MKD = 807,
    [Currency("Kyat", "K")]
    MMK = 104,
    [Currency("Tugrik", "₮")]
    MNT = 496,
    [Currency("Pataca", "MOP$")]
    MOP = 446,
    [Currency("Ouguiya", "UM")]
    MRO = 478,
    [Currency("Mauritius Rupee", "₨")]
    MUR = 480,
    [Currency("Rufiyaa", "MVR")]
    MVR = 462,
    [Currency("Kwacha", "MK")]
    MWK = 454,
    [Currency("Mexican Peso", "$")]
    MXN = 484,
    [Currency("Mexican Unidad de Inversion (UDI)", "UDI")]
    MXV = 979,
    [Currency("Malaysian Ringgit", "RM")]
    MYR = 458,
    [Currency("Metical", "MTn")]
    MZN = 943,
    [Currency("Namibia Dollar", "$")]
    NAD = 516,
    [Currency("Naira", "₦")]
    NGN = 566,
    [Currency("Cordoba Oro", "C$")]
    NIO = 558,
    [Currency("Norwegian Krone", "kr")]
    NOK = 578,
    [Currency("Nepalese Rupee", "₨")]
    NPR = 524,
    [Currency("New Zealand Dollar", "$")]
    NZD = 554,
    [Currency("Rial Omani", "ر.ع.")]
    OMR = 512,
    [Currency("Balboa", "B/.")]
    PAB = 590,
    [Currency("Nuevo Sol", "S/.")]
    PEN = 604,
    [Currency("Kina", "K")]
    PGK = 598,
    [Currency("Philippine Peso", "₱")]
    PHP = 608,
    [Currency("Pakistan Rupee", "₨")]
    PKR = 586,
    [Currency("Zloty", "zł")]
    PLN = 985,
    [Currency("Guarani", "₲")]
    PYG = 600,
    [Currency("Qatari Rial", "ر.ق")]
    QAR = 634,
    [Currency("Romanian Leu", "lei")]
    RON = 946,
    [Currency("Serbian Dinar", "дин")]
    RSD = 941,
    [Currency("Russian Ruble", "₽")]
    RUB = 643,
    [Currency("Rwanda Franc", "FRw")]
    RWF = 646,
    [Currency("Saudi Riyal", "ر.س")]
    SAR = 682,
    [Currency("Solomon Islands Dollar", "$")]
    SBD = 90,
    [Currency("Seychelles Rupee", "₨")]
    SCR = 690,
    [Currency("Sudanese Pound", "ج.س.")]
    SDG = 938,
    [Currency("Swedish Krona", "kr")]
    SEK = 752,
    [Currency("Singapore Dollar", "$")]
    SGD = 702,
    [Currency("Saint Helena Pound", "£")]
    SHP = 654,
    [Currency("Leone", "Le")]
    SLL = 694,
    [Currency("Somali Shilling", "Sh.So.")]
    SOS = 706,
    [Currency("Surinam Dollar", "$")]
    SRD = 968,
    /// <summary>
    /// SSP, STD and STN share the Dobra symbol, so the code, not the symbol, identifies the
    /// currency.
    /// </summary>
    [Currency("Dobra", "Db")]
    SSP = 728,
    [Currency("Dobra", "Db")]
    STD = 678,
    [Currency("El Salvador Colon", "$")]
    SVC = 222,
    [Currency("Syrian Pound", "ل.س")]
    SYP = 760,
    [Currency("Lilangeni", "E")]
    SZL = 748,
    [Currency("Baht", "฿")]
    THB = 764,
    [Currency("Somoni", "T")]
    TJS = 972,
    [Currency("Manat", "m")]
    TMT = 934,
    [Currency("Tunisian Dinar", "د.ت")]
    TND = 788,
    [Currency("Pa'anga", "T$")]
    TOP = 776,
    [Currency("Turkish Lira", "₺")]
    TRY = 949,
    [Currency("Trinidad and Tobago Dollar", "$")]
    TTD = 780,
    [Currency("New Taiwan Dollar", "$")]
    TWD = 901,
    [Currency("Tanzanian Shilling", "Sh")]
    TZS = 834,
    [Currency("Hryvnia", "₴")]
    UAH = 980,
    [Currency("Uganda Shilling", "Sh")]
    UGX = 800,
    /// <summary>
    /// The name text here is the code USD rather than a spelled-out name, so a list of names shows
    /// it differently from EUR's "Euro"; the fourth argument, 2, is the same as EUR's.
    /// </summary>
    [Currency("USD", "$", null, 2)]
    USD = 840,
    /// <summary>
    /// USN and UYU carry the same name and symbol, "Peso Uruguayo" and "$U", so only the value, 997
    /// or 858, tells them apart.
    /// </summary>
    [Currency("Peso Uruguayo", "$U")]
    USN = 997,
    [Currency("Uruguay Peso en Unidades Indexadas (URUIURUI)", "URUIURUI")]
    UYI = 940,
    [Currency("Peso Uruguayo", "$U")]
    UYU = 858,
    /// <summary>
    /// UZS uses лв, the same symbol as BGN, even though the two are far apart in the list.
    /// </summary>
    [Currency("Uzbekistan Sum", "лв")]
    UZS = 860,
    [Currency("Bolivar Fuerte", "Bs.F.")]
    VEF = 937,
    [Currency("Vatu", "Vt")]
    VUV = 548,
    [Currency("Tala", "T")]
    WST = 882,
    [Currency("CFA Franc BEAC", "Fr")]
    XAF = 950,
    [Currency("SDR (Special Drawing Right)", "SDR")]
    XDR = 960,
    [Currency("East Caribbean Dollar", "$")]
    XCD = 951,
    [Currency("fr. CFA", "fCFA")]
    XOF = 952,
    /// <summary>
    /// XPD and XPT both use "oz" as symbol, so their names, Palladium and Platinum, or their values
    /// distinguish them.
    /// </summary>
    [Currency("Palladium", "oz")]
    XPD = 964,
    [Currency("CFP Franc", "Fr")]
    XPF = 953,
    [Currency("Platinum", "oz")]
    XPT = 962,
    /// <summary>
    /// XSU and XXX both carry the Yemeni Rial text, same as YER's symbol, so symbol lookups are
    /// ambiguous.
    /// </summary>
    [Currency("Yemeni Rial", "﷼")]
    XSU = 994,
    [Currency("Yemeni Rial", "﷼")]
    XXX = 999,
    [Currency("Rial", "﷼")]
    YER = 886,
    [Currency("Rand", "R")]
    ZAR = 710,
    /// <summary>
    /// ZMW and ZMK share the symbol ZK, and ZMW's name Kwacha is the same as MWK's, so neither text
    /// alone identifies the member.
    /// </summary>
    [Currency("Kwacha", "ZK")]
    ZMW = 967,
    [Currency("Zimbabwe Dollar", "$")]
    ZWL = 932,
    /// <summary>
    /// C# accepts two members with the same value without error, so a new code must be checked by
    /// hand against every value above; with a duplicate, ToString and attribute lookups by name
    /// could resolve to either member. New members go after this one, which needs a trailing comma
    /// added.
    /// </summary>
    [Currency("São Tomé and Príncipe dobra", "Db")]
    STN = 930
}
