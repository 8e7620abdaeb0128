/*
 * Money holds a decimal Value tagged with a Currency and a Country, and supplies minor-unit
 * conversion, culture-aware text and a full set of operators. The culture and currency data come
 * from attributes read off Country and Currency, and both ZeroDecimalValue and ToString use them
 * in the same priority. Operators that take two Money values null-check both through Validate.
 * They then combine the Values and keep the left operand's Currency and Country for the new
 * instance. Comparisons and arithmetic against int or decimal look only at Value, and each
 * overload handles a null left operand in its own way.
 */
using Cronos;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Numerics;

namespace galneTra.Platform.Standard.Models.Currencies;

public class Money : RootEntity<Money>, IHaveValue, IEquatable<decimal>, IComparable<decimal>, IUnaryPlusOperators<Money, Money>, IUnaryNegationOperators<Money, Money>, ISubtractionOperators<Money, Money, Money>, IMultiplyOperators<Money, Money, Money>, IDivisionOperators<Money, Money, Money>, IAdditionOperators<Money, Money, Money>, IComparisonOperators<Money, Money, bool>, IEqualityOperators<Money, Money, bool>, IComparisonOperators<Money, int, bool>, IEqualityOperators<Money, int, bool>, IMultiplyOperators<Money, int, Money>, IDivisionOperators<Money, int, Money>, IModulusOperators<Money, Money, Money>
{

    /// <summary>
    /// Currency of this amount (e.g., USD, EUR).
    /// </summary>
    [Required(ErrorMessage = "The_field_is_required")]
    public required Currency Currency { get; set; }

    /// <summary>
    /// Country where this money is being used or issued.
    /// </summary>
    [Required(ErrorMessage = "The_field_is_required")]
    public required Country Country { get; set; }

    /// <summary>
    /// Scales Value to the currency's smallest unit by multiplying by ten to the number of decimal
    /// digits, with no rounding. For example, 12.34 with 2 digits gives 1234, and 12.345 with 2
    /// digits gives 1234.5.
    /// </summary>
    public decimal ZeroDecimalValue
    {
        get
        {
            CultureAttribute culture = Country.GetAttribute<CultureAttribute>();
            CurrencyAttribute currencyAttribute = Currency.GetAttribute<CurrencyAttribute>();

            // The country's culture decides the digit count only when both attributes are present.
            // Otherwise the currency attribute's NumberOfDecimals is used.
            if (currencyAttribute is not null && culture is not null)
            {
                // A culture attribute without an IETF tag falls back to "en-US" formatting rules.
                CultureInfo cultureInfo = CultureInfo.GetCultureInfo(culture.IetfLanguageTag ?? "en-US");
                return Value * (decimal)Math.Pow(10, cultureInfo.NumberFormat.CurrencyDecimalDigits);
            }

            // This path is also reached when only the culture attribute is missing, and it
            // dereferences the currency attribute without a null check.
            return Value * (decimal)Math.Pow(10, Currency.GetAttribute<CurrencyAttribute>().NumberOfDecimals);
        }
    }

    /// <summary>
    /// Builds a new instance on every read from the current UI culture's country and currency; the
    /// language part of that tuple is discarded.
    /// </summary>
    public static Money Zero
    {
        get
        {
            (string language, Country country, Currency currency) = CultureInfo.CurrentUICulture.Get();
            return new Money { Value = decimal.Zero, Currency = currency, Country = country };
        }
    }

    /// <summary>
    /// Amount of money
    /// </summary>
    [Required(ErrorMessage = "The_field_is_required")]
    public decimal Value { get; set; }

    #region Equality members

    #region Instance members

    /// <summary>
    /// Any two zero amounts are equal whatever their currency or country, because &amp;&amp; binds
    /// tighter than ||. Nonzero amounts must match in Value, Currency and Country. A null other
    /// yields false, since comparing Value with a null decimal? is false.
    /// </summary>
    protected bool Equals(Money other)
    {
        return (Value == decimal.Zero && other?.Value == decimal.Zero) || Value == other?.Value &&
               Currency == other.Currency && Country == other.Country;
    }

    #endregion Instance members

    #region Overrides

    public override bool Equals(object obj)
    {
        return obj is Money money && Equals(money);
    }

    /// <summary>
    /// The hash comes from the inherited entity Id, not from the fields that Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    #endregion Overrides

    #endregion Equality members

    #region Overrides

    /// <summary>
    /// Returns a string representation of the money object (e.g., "100 USD").
    /// </summary>
    public override string ToString()
    {
        // A zero amount returns the localized Lang.Zero text, so no symbol is shown and no culture
        // lookup happens.
        if (Value == decimal.Zero) return Lang.Zero;

        CultureAttribute culture = Country.GetAttribute<CultureAttribute>();
        CurrencyAttribute currencyAttribute;

        // Formatting priority is the country's culture first, then the currency attribute's symbol
        // or name, and last the raw Value followed by the Currency's own text.
        if (culture is not null)
        {
            CultureInfo cultureInfo = CultureInfo.GetCultureInfo(culture.IetfLanguageTag ?? "en-US");

            // Culture output whose currency symbol is exactly "CFA" is rewritten to show "FCFA"
            // instead.
            if (string.Equals(cultureInfo.NumberFormat.CurrencySymbol, "CFA"))
                return string.Format(cultureInfo, "{0:C}", Value).Replace("CFA", "FCFA");
            
            return string.Format(cultureInfo, "{0:C}", Value);
        }

        currencyAttribute = Currency.GetAttribute<CurrencyAttribute>();
        
        if (currencyAttribute is not null)
        {
            // The symbol is preferred and the currency name is used only when the symbol is null.
            string currency = currencyAttribute.Symbol ?? currencyAttribute.Name;
            return Value.ToCurrency(currency);
        }
        
        return $"{Value} {Currency}";
    }

    #endregion Overrides

    #region Operations/Methods

    /// <summary>
    /// Throws ArgumentNullException for either null operand. It does not compare currencies, so
    /// mixed-currency operands still combine under the left operand's Currency and Country.
    /// </summary>
    private static void Validate(Money left, Money right)
    {
        ArgumentNullException.ThrowIfNull(left);
        ArgumentNullException.ThrowIfNull(right);
    }

    #endregion Operations/Methods

    #region Operators

    public int CompareTo(decimal other)
    {
        return Value.CompareTo(other);
    }

    public bool Equals(decimal other)
    {
        return Value == other;
    }

    /// <summary>
    /// A null Money converts to an empty string rather than null.
    /// </summary>
    public static implicit operator string(Money money)
    {
        return money?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Only strictly positive amounts are truthy, so zero, negative and null all convert to false.
    /// </summary>
    public static implicit operator bool(Money money)
    {
        return money != null && money.Value > decimal.Zero;
    }

    /// <summary>
    /// Two nulls are equal. A non-null left goes through Equals(object), which rejects a null
    /// right.
    /// </summary>
    public static bool operator ==(Money left, Money right)
    {
        return left is null ? right is null : left.Equals(right);
    }

    public static bool operator !=(Money left, Money right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Each arithmetic operator returns a new instance and leaves both operands unchanged.
    /// </summary>
    public static Money operator +(Money left, Money right)
    {
        Validate(left, right);
        return new Money
        {
            Value = left.Value + right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    public static Money operator -(Money left, Money right)
    {
        Validate(left, right);
        return new Money
        {
            Value = left.Value - right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// Values multiply directly, so 3 USD times 2 EUR gives 6 in USD with the left operand's
    /// country.
    /// </summary>
    public static Money operator *(Money left, Money right)
    {
        Validate(left, right);
        return new Money
        {
            Value = left.Value * right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// A zero right Value makes the decimal division throw DivideByZeroException.
    /// </summary>
    public static Money operator /(Money left, Money right)
    {
        Validate(left, right);
        return new Money
        {
            Value = left.Value / right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// Neither unary operator checks for null, so a null operand throws on member access.
    /// </summary>
    public static Money operator +(Money value)
    {
        return new Money
        {
            Value = value.Value,
            Currency = value.Currency,
            Country = value.Country
        };
    }

    public static Money operator -(Money value)
    {
        return new Money
        {
            Value = -value.Value,
            Currency = value.Currency,
            Country = value.Country
        };
    }

    public static bool operator >(Money left, Money right)
    {
        Validate(left, right);
        return left.Value > right.Value;
    }

    public static bool operator >=(Money left, Money right)
    {
        Validate(left, right);
        return left.Value >= right.Value;
    }

    public static bool operator <(Money left, Money right)
    {
        Validate(left, right);
        return left.Value < right.Value;
    }

    public static bool operator <=(Money left, Money right)
    {
        Validate(left, right);
        return left.Value <= right.Value;
    }

    /// <summary>
    /// The remainder takes the sign of the left Value: -7 % 3 gives -1.
    /// </summary>
    public static Money operator %(Money left, Money right)
    {
        Validate(left, right);
        return new Money
        {
            Value = left.Value % right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// This matches the implicit bool conversion, so conditionals and &amp;&amp; or || treat only
    /// positive amounts as true.
    /// </summary>
    public static bool operator true(Money money)
    {
        return money is null ? false : money.Value > 0;
    }

    /// <summary>
    /// This returns true for null, zero or negative amounts, because it negates the implicit bool
    /// conversion.
    /// </summary>
    public static bool operator false(Money money)
    {
        return !money;
    }

    /// <summary>
    /// The int comparisons lift to nullable decimals, so a null left gives false for ==, &lt;,
    /// &lt;=, &gt; and &gt;=, and true for !=.
    /// </summary>
    public static bool operator ==(Money left, int right)
    {
        return left?.Value == right;
    }

    public static bool operator !=(Money left, int right)
    {
        return left?.Value != right;
    }

    public static bool operator >(Money left, int right)
    {
        return left?.Value > right;
    }

    public static bool operator >=(Money left, int right)
    {
        return left?.Value >= right;
    }

    public static bool operator <(Money left, int right)
    {
        return left?.Value < right;
    }

    public static bool operator <=(Money left, int right)
    {
        return left?.Value <= right;
    }

    /// <summary>
    /// There is no null check here, and an int divisor of zero in the next operator throws
    /// DivideByZeroException.
    /// </summary>
    public static Money operator *(Money left, int right)
    {
        return new Money { Value = left.Value * right, Currency = left.Currency, Country = left.Country };
    }

    public static Money operator /(Money left, int right)
    {
        return new Money { Value = left.Value / right, Currency = left.Currency, Country = left.Country };
    }

    /// <summary>
    /// The decimal overloads handle null explicitly: every comparison returns false except !=,
    /// which returns true.
    /// </summary>
    public static bool operator ==(Money left, decimal right)
    {
        if (left is null) return false;

        return left.Value == right;
    }
        
    public static bool operator !=(Money left, decimal right)
    {
        if (left is null) return true;

        return left.Value != right;
    }
        
    public static bool operator >(Money left, decimal right)
    {
        if (left is null) return false;

        return left.Value > right;
    }
        
    public static bool operator >=(Money left, decimal right)
    {
        if (left is null) return false;

        return left.Value >= right;
    }
        
    public static bool operator <(Money left, decimal right)
    {
        if (left is null) return false;

        return left.Value < right;
    }
        
    public static bool operator <=(Money left, decimal right)
    {
        if (left is null) return false;

        return left.Value <= right;
    }
        
    /// <summary>
    /// With a decimal operand, a null left propagates as null instead of throwing as the
    /// Money-with-Money operators do.
    /// </summary>
    public static Money operator -(Money left, decimal right)
    {
        if (left is null) return null;

        return new() { Value = left.Value - right, Currency = left.Currency, Country = left.Country };
    }
        
    public static Money operator +(Money left, decimal right)
    {
        if (left is null) return null;

        return new() { Value = left.Value + right, Currency = left.Currency, Country = left.Country };
    }

    #endregion Operators
}
