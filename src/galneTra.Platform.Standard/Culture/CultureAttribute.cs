/*
 * Holds a culture's metadata on a field: English and French short and long names, capital, numeric
 * code, ISO alpha codes, IETF language tag, currency and region, set once by position through the
 * constructor.
 */
namespace galneTra.Platform.Standard.Culture;

/// <summary>
/// Restricted to fields, and with AllowMultiple left at its default of false, each field can carry
/// at most one instance.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class CultureAttribute : Attribute
{
  #region Constructors
  /// <summary>
  /// Argument order differs from assignment order: alpha2 and alpha3 come before ietfLanguageTag.
  /// </summary>
  public CultureAttribute(string name, string nativeName, string hebrewName, string frenchName, string capital, string countryCode, string isoCode, string isoAlpha3, string macLanguage, Currency currency, CultureRegion cultureRegion)
  {
    EnglishShortName = name;
    // Parameter names do not match the targets here: nativeName fills EnglishLongName and
    // hebrewName fills FrenchShortName.
    EnglishLongName = nativeName;
    FrenchShortName = hebrewName;
    FrenchLongName = frenchName;
    CapitalName = capital;
    // Numeric code is kept as a string, so leading zeros survive.
    NumericCode = countryCode;
    // The ninth argument, macLanguage, becomes the IETF tag.
    IetfLanguageTag = macLanguage;
    Alpha2 = isoCode;
    Alpha3 = isoAlpha3;
    Currency = currency;
    Region = cultureRegion;
  }
  #endregion
  #region Properties
  public string EnglishShortName { get; set; }

  public string EnglishLongName { get; set; }

  public string FrenchShortName { get; set; }

  public string FrenchLongName { get; set; }

  public string CapitalName { get; set; }

  public string NumericCode { get; set; }

  public string Alpha2 { get; set; }

  public string Alpha3 { get; set; }

  public string IetfLanguageTag { get; set; }

  public Currency Currency { get; set; }

  public CultureRegion Region { get; set; }
  #endregion
}
