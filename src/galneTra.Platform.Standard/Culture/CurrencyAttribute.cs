/*
 * Carries a currency's name, symbol, optional format string and decimal count as metadata on a
 * field, set once through the constructor.
 */
namespace galneTra.Platform.Standard.Culture;

[AttributeUsage(AttributeTargets.Field)]
public class CurrencyAttribute : Attribute
{
  #region Constructors
  /// <summary>
  /// Leaving out the last two arguments gives a null Format and zero decimals.
  /// </summary>
  public CurrencyAttribute(string name, string symbol, string format = null, int numberOfDecimals = 0)
  {
    Name = name;
    Symbol = symbol;
    Format = format;
    NumberOfDecimals = numberOfDecimals;
  }
  #endregion
  #region Properties
  public string Name { get; set; }

  public string Symbol { get; set; }

  public string Format { get; set; }

  public int NumberOfDecimals { get; set; }
  #endregion
}
