namespace galneTra.Platform.Standard.Culture;

[AttributeUsage(AttributeTargets.Field)]
public class CultureAttribute : Attribute
{
  #region Constructors
  /// <summary>
  /// Argument order differs from assignment order: alpha2 and alpha3 come before ietfLanguageTag.
  /// </summary>
  public CultureAttribute(string englishShortName, string englishLongName, string frenchShortName, string frenchLongName, string capitalName, string numericCode, string alpha2, string alpha3, string ietfLanguageTag, Currency currency, CultureRegion region)
  {
    EnglishShortName = englishShortName;
    EnglishLongName = englishLongName;
    FrenchShortName = frenchShortName;
    FrenchLongName = frenchLongName;
    CapitalName = capitalName;
    // Numeric code is kept as a string, so leading zeros survive.
    NumericCode = numericCode;
    IetfLanguageTag = ietfLanguageTag;
    Alpha2 = alpha2;
    Alpha3 = alpha3;
    Currency = currency;
    Region = region;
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
