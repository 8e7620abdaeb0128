/*
 * Holds an amount tied to a currency and a country, stored as an entity, and lets it act like a
 * number in arithmetic, comparisons and conditions. Binary operators between two Money values
 * first pass both operands to Validate. They then compute on the decimal values and give the
 * result the left operand's currency and country. ToString picks a culture-based format when both
 * enums carry their attributes.
 */
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Numerics;

namespace galneTra.Platform.Standard.Models;

public class Money : RootEntity<Money>, IHaveValue, IEquatable<decimal>, IComparable<decimal>, IUnaryPlusOperators<Money, Money>, IUnaryNegationOperators<Money, Money>, ISubtractionOperators<Money, Money, Money>, IMultiplyOperators<Money, Money, Money>, IDivisionOperators<Money, Money, Money>, IAdditionOperators<Money, Money, Money>, IComparisonOperators<Money, Money, bool>, IEqualityOperators<Money, Money, bool>, IComparisonOperators<Money, int, bool>, IEqualityOperators<Money, int, bool>, IMultiplyOperators<Money, int, Money>, IDivisionOperators<Money, int, Money>, IModulusOperators<Money, Money, Money>
{
    [Required] public required decimal Value { get; set; }
    [Required] public required Currency Currency { get; set; }
    [Required] public required Country Country { get; set; }

    /// <summary>
    /// Scales the amount to the currency's smallest unit using the attribute's decimal count: 12.34
    /// with 2 decimals gives 12.34 * 100 = 1234. Reading it needs the currency to carry a
    /// CurrencyAttribute.
    /// </summary>
    public decimal ZeroDecimalValue => Value * (decimal)Math.Pow(10, Currency.GetAttribute<CurrencyAttribute>().NumberOfDecimals);
    /// <summary>
    /// Builds a new instance on every read, with country and currency taken from the current UI
    /// culture at that moment.
    /// </summary>
    public static Money Zero
    {
        get
        {
            (Country country, Currency currency) = CultureExtensions.Get(CultureInfo.CurrentUICulture);
            return new Money
            {
                Value = decimal.Zero,
                Currency = currency,
                Country = country
            };
        }
    }

    /// <summary>
    /// A null Money becomes an empty string rather than throwing.
    /// </summary>
    public static implicit operator string(Money money) => money?.ToString() ?? string.Empty;
    /// <summary>
    /// Only a positive amount is true; zero, negative and null are all false.
    /// </summary>
    public static implicit operator bool(Money money) => money != null && money.Value > default(decimal);

    /// <summary>
    /// Two zero amounts are equal whatever their currency or country; otherwise value, currency and
    /// country must all match, and a null other is unequal.
    /// </summary>
    protected bool Equals(Money other) => (Value == decimal.Zero && other?.Value == decimal.Zero) || (Value == other?.Value && Currency == other.Currency && Country == other.Country);
    public override bool Equals(object obj) => (obj as Money) is { } _obj && Equals(_obj);

    public override int GetHashCode() => Id.GetHashCode();
    public override string ToString()
    {
        // Three cases follow: both attributes give culture-formatted currency, a currency
        // attribute alone gives the amount plus its symbol or name, and neither gives the raw
        // value with the enum name.
        var country = Country.GetAttribute<CultureAttribute>();
        var currency = Currency.GetAttribute<CurrencyAttribute>();
        if (currency is not null && country is not null)
        {
            // With C2 the symbol and separators come from the country's culture, not from
            // Currency, and a null LCID falls back to en-US; 1234.5 under en-US prints as
            // $1,234.50.
            var info = CultureInfo.GetCultureInfo($"{country.LCID ?? "en-US"}");
            return string.Format(info, "{0:C2}", Value);
        }
        if (currency is not null)
        {
            string code = currency.Symbol ?? currency.Name;
            return $"{Value.ToCurrency()} {code}";
        }

        return $"{Value} {Currency}";
    }

    /// <summary>
    /// Throws ArgumentNullException before any binary Money operator reads a value.
    /// </summary>
    private static void Validate(Money left, Money right)
    {
        ArgumentNullException.ThrowIfNull(left);
        ArgumentNullException.ThrowIfNull(right);
    }

    public int CompareTo(decimal other)
    {
        return Value.CompareTo(other);
    }

    public bool Equals(decimal other)
        => Value == other;

    public static bool operator ==(Money left, Money right)
    {
        // Two nulls are equal; a null left against a non-null right is not.
        if (left is null) return right is null;

        return left.Equals(right);
    }

    public static bool operator !=(Money left, Money right) => !(left == right);

    public static bool operator ==(Money left, decimal right)
    {
        if (left is null) return false;

        return left.Value.Equals(right);
    }

    public static bool operator !=(Money left, decimal right)
    {
        if (left is null) return true;
        return !left.Value.Equals(right);
    }

    /// <summary>
    /// The right operand's currency and country are never read, so 5 + 3 yields 8 carrying the left
    /// operand's currency even when the right's differs.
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
    /// Decimal division throws DivideByZeroException when the right value is zero, and the same
    /// holds for the modulus below.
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
    /// Returns a new instance, so changing the result leaves the operand untouched.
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
    /// Lets a Money be tested directly in if and while, using the same positive-only rule as the
    /// bool conversion.
    /// </summary>
    public static bool operator true(Money money) => money is not null && money.Value > default(decimal);
    public static bool operator false(Money money) => !money;
    /// <summary>
    /// A null left lifts to a null decimal, which makes == and the ordering operators false and !=
    /// true.
    /// </summary>
    public static bool operator ==(Money left, int right) => left?.Value == right;
    public static bool operator !=(Money left, int right) => left?.Value != right;

    public static bool operator >(Money left, int right) => left?.Value > right;
    public static bool operator >=(Money left, int right) => left?.Value >= right;
    public static bool operator <(Money left, int right) => left?.Value < right;
    public static bool operator <=(Money left, int right) => left?.Value <= right;
    public static Money operator *(Money left, int right)
    {
        return new Money
        {
            Value = left.Value * right,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// Keeps decimal precision, so 10 / 3 gives 3.3333333333333333333333333333 rather than 3.
    /// </summary>
    public static Money operator /(Money left, int right)
    {
        return new Money
        {
            Value = left.Value / right,
            Currency = left.Currency,
            Country = left.Country
        };
    }
}
