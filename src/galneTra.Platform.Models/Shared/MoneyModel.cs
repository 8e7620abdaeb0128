/*
 * Holds an amount of money tagged with a currency and a country, renders it through the country's
 * culture, and supplies arithmetic and comparison operators. Every binary operator between two
 * amounts first passes both operands through Validate. Validate turns a null side into a zero of
 * the other side's currency and country, or of the current culture, and throws when two nonzero
 * amounts disagree on country or currency. Results always take the left operand's currency and
 * country. Implicit conversions to and from Money copy the three values, so the two types can be
 * mixed in these operators.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.Json.Serialization;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Shared;

/// <summary>
/// Represents an amount of money. It is an enhanced version of galneTra.Platform.Standard.Models.Money
/// Added Culture Info support.
/// </summary>
public record MoneyModel : Model,
    ISubtractionOperators<MoneyModel, MoneyModel, MoneyModel>,
    IMultiplyOperators<MoneyModel, MoneyModel, MoneyModel>,
    IDivisionOperators<MoneyModel, MoneyModel, MoneyModel>,
    IAdditionOperators<MoneyModel, MoneyModel, MoneyModel>,
    IComparisonOperators<MoneyModel, int, bool>,
    IEqualityOperators<MoneyModel, int, bool>,
    IModulusOperators<MoneyModel, MoneyModel, MoneyModel>
{
    /// <summary>
    /// Backing field for Currency, kept as a field of this type so the copy constructor can copy it
    /// directly, while Value lives in the base store reached through Get and Set.
    /// </summary>
    private Currency currency;
    private Country country;

    /// <summary>
    /// The value for this amount of money.
    /// </summary>
    /// <remarks>Cannot be null.</remarks>
    public required decimal Value
    {
        // Reads the value stored under the name "Value", passing decimal.Zero as the default for
        // Get.
        get => base.Get(nameof(Value), decimal.Zero);
        set => base.Set(value, nameof(Value));
    }

    /// <summary>
    /// The currency.
    /// </summary>
    public required Currency Currency
    {
        get => currency;
        set => currency = value;
    }

    /// <summary>
    /// Country.
    /// </summary>
    public required Country Country
    {
        get => country;
        set => country = value;
    }

    /// <summary>
    /// Gets the formatted value from Value applied with currency rules.
    /// </summary>
    public string FormattedValue
    {
        // Recomputed from ToString on every read; assignments are ignored, so the text always
        // follows Value, Currency and Country.
        get => ToString();
        set { }
    }

    /// <summary>
    /// Gets a money instance with value zero.
    /// </summary>
    public static MoneyModel Zero
    {
        // Builds a fresh instance on each call from the country and currency that Get derives from
        // the current thread culture, so two reads under different cultures can differ.
        get
        {
            (var country, var currency) = CultureInfo.CurrentCulture.Get();

            return new MoneyModel() { Value = decimal.Zero, Currency = currency, Country = country };
        }
    }

    /// <summary>
    /// Compare models
    /// </summary>
    protected bool Equals(Money? other)
    {
        if (other is null)
            return false;

        // Any two zero amounts count as equal whatever their currency or country, which matches
        // the way Validate lets a zero operand mix with any currency.
        if (this.Value == decimal.Zero && other.Value == decimal.Zero)
            return true;

        return this.Value == other.Value && this.Currency == other.Currency && this.Country == other.Country;
    }

    /// <summary>
    /// Compare models
    /// </summary>
    public virtual bool Equals(MoneyModel? other)
    {
        if (other is null)
            return false;

        // As in the Money overload, two zeros are equal regardless of currency and country;
        // otherwise all three values must match.
        if (this.Value == decimal.Zero && other.Value == decimal.Zero)
            return true;

        return this.Value == other.Value && this.Currency == other.Currency && this.Country == other.Country;
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        // All zero amounts share one hash, since Equals treats them as equal whatever the currency
        // and country.
        if (this.Value == decimal.Zero)
            return decimal.Zero.GetHashCode();

        // Folds the base hash together with the enum values of Currency and Country cast to int.
        return System.HashCode.Combine(base.GetHashCode(), (int)this.Currency, (int)this.Country);
    }

    /// <summary>
    /// Returns the amount formatted with the rules of its currency and country.
    /// </summary>
    /// <returns>A <see cref="string"/> containing the formatted amount.</returns>
    public override string ToString()
    {
        // A zero amount returns the localized Lang.Zero text before any attribute lookup.
        if (Value == decimal.Zero) return Geo.Standard.Lang.Zero;

        var ctAtt = Country.GetAttribute<CultureAttribute>();
        var crtAtt = Currency.GetAttribute<CurrencyAttribute>();

        // When both enums carry attributes, the country's LCID picks the culture and "C"
        // formatting applies that culture's currency symbol and decimals. A missing LCID falls
        // back to en-US, where 12.5 renders as $12.50. The currency attribute only decides which
        // branch runs here.
        if (crtAtt is not null && ctAtt is not null)
        {
            var culture = CultureInfo.GetCultureInfo(ctAtt.LCID ?? "en-US");

            return string.Format(culture, "{0:C}", Value);
        }

        if (crtAtt is not null)
        {
            // Without a country culture, the number is formatted by ToCurrency and followed by the
            // currency's symbol, or by its name when the attribute has no symbol.
            var symbol = crtAtt.Symbol ?? crtAtt.Name;

            return Value.ToCurrency() + " " + symbol;
        }

        // Last resort when the currency has no attribute: the raw decimal followed by the enum
        // name.
        return $"{Value} {Currency}";
    }

    /// <summary>
    /// Validate informations
    /// </summary>
    private static void Validate(ref MoneyModel? left, ref MoneyModel? right)
    {
        // A null left is filled from the right operand's currency and country, or from the current
        // culture when both are null, so both operands become amounts of the same kind.
        if (left is null)
        {
            (var country, var currency) = CultureInfo.CurrentCulture.Get();

            left = new() { Value = decimal.Zero, Currency = right?.Currency ?? currency, Country = right?.Country ?? country };
        }

        if (right is null)
            right = new() { Value = decimal.Zero, Currency = left.Currency, Country = left.Country };

        // Mismatches throw only when both amounts are nonzero, so a zero in one currency combines
        // with any other. For example, 0 in currency A plus 5 in currency B passes, and the result
        // is 5 labeled A, taken from the left side. Every operator that calls this raises the same
        // messages.
        if (left.Country != right.Country && left.Value != decimal.Zero && right.Value != decimal.Zero)
            throw new InvalidOperationException(Geo.Standard.Lang.Cannot_divide_two_different_currencies_from_different_countries_);

        if (left.Currency != right.Currency && left.Value != decimal.Zero && right.Value != decimal.Zero)
            throw new InvalidOperationException(Geo.Standard.Lang.Cannot_divide_two_different_currencies_);
    }

    /// <summary>
    /// Convert to money
    /// </summary>
    public static implicit operator Money(MoneyModel left)
    {
        // A null MoneyModel converts to a zero Money in the current culture's country and currency
        // rather than to null.
        if (left is null)
        {
            (var country, var currency) = CultureInfo.CurrentCulture.Get();

            return new() { Value = decimal.Zero, Currency = currency, Country = country };
        }

        return new()
        {
            Value = left.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// Convert to money model
    /// </summary>
    [return: NotNullIfNotNull(nameof(left))]
    public static implicit operator MoneyModel?(Money? left)
    {
        // Null input yields Zero, so this conversion never returns null despite the nullable
        // signature.
        if (left is null) return Zero;

        return new()
        {
            Value = left.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// Returns the value of a <see cref="MoneyModel"/>.
    /// </summary>
    public static MoneyModel operator +(MoneyModel? value)
    {
        // Returns a new copy rather than the same instance; null becomes Zero.
        if (value is null) return Zero;

        return new() { Value = value.Value, Currency = value.Currency, Country = value.Country };
    }

    /// <summary>
    /// Negates the value of a <see cref="MoneyModel"/>.
    /// </summary>
    public static MoneyModel operator -(MoneyModel? value)
    {
        if (value is null) return Zero;

        // Flips only the sign: 5 becomes -5 with the same currency and country.
        return new() { Value = -value.Value, Currency = value.Currency, Country = value.Country };
    }

    /// <summary>
    /// Adds two <see cref="MoneyModel"/>.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static MoneyModel operator +(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        // After Validate both sides are non-null, and a null right operand adds as zero, so 5 +
        // null gives 5 in the left's currency.
        return new() { Value = left.Value + right.Value, Currency = left.Currency, Country = left.Country };
    }

    /// <summary>
    /// Subtracts two <see cref="MoneyModel"/>.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static MoneyModel operator -(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        return new() { Value = left.Value - right.Value, Currency = left.Currency, Country = left.Country };
    }

    /// <summary>
    /// Multiplies two <see cref="MoneyModel"/>.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static MoneyModel operator *(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        // Multiplies the raw decimals, so 2 times 3 yields 6 tagged with the single currency of
        // the left operand.
        return new() { Value = left.Value * right.Value, Currency = left.Currency, Country = left.Country };
    }

    /// <summary>
    /// Divides two <see cref="MoneyModel"/>.
    /// </summary>
    /// <param name="left">The left hand side of the division operator.</param>
    /// <param name="right">The right hand side of the division operator.</param>
    public static MoneyModel operator /(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        // A null or zero right operand reaches decimal division as zero and throws
        // DivideByZeroException; 10 / 4 gives 2.5 in the left's currency.
        return new() { Value = left.Value / right.Value, Currency = left.Currency, Country = left.Country };
    }

    /// <summary>
    /// Finds the remainder after dividing one <see cref="MoneyModel"/> value by another.
    /// </summary>
    /// <param name="left">The dividend.</param>
    /// <param name="right">The divisor.</param>
    public static MoneyModel operator %(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        // Decimal remainder keeps the dividend's sign: 7 % 3 gives 1 and -7 % 3 gives -1. A zero
        // or null divisor throws DivideByZeroException.
        return new() { Value = left.Value % right.Value, Currency = left.Currency, Country = left.Country };
    }

    /// <summary>
    /// Compares two <see cref="MoneyModel"/> values to determine which is greater.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static bool operator >(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        // Null sides compare as zero after Validate, so 1 > null is true and -1 > null is false.
        // Nonzero amounts in different currencies throw instead of comparing.
        return left.Value > right.Value;
    }

    /// <summary>
    /// Compares two <see cref="MoneyModel"/> values to determine which is less.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static bool operator <(MoneyModel? left, MoneyModel? right)
    {
        Validate(ref left, ref right);

        return left.Value < right.Value;
    }

    /// <summary>
    /// Performs an equality comparison of two <see cref="MoneyModel"/>.
    /// </summary>
    /// <param name="left">The value on the left.</param>
    /// <param name="right">The value on the right.</param>
    public static bool operator ==(MoneyModel? left, int right)
    {
        // A null left lifts to a null decimal, which never equals an int, so null == 0 is false
        // while null != 0 below is true.
        return left?.Value == right;
    }

    /// <summary>
    /// Performs an inequality comparison of two <see cref="MoneyModel"/>.
    /// </summary>
    /// <param name="left">The value on the left.</param>
    /// <param name="right">The value on the right.</param>
    public static bool operator !=(MoneyModel? left, int right)
    {
        return left?.Value != right;
    }

    /// <summary>
    /// Compares two <see cref="MoneyModel"/> values to determine which is greater.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static bool operator >(MoneyModel? left, int right)
    {
        // With a null left, every ordering comparison against an int returns false; for example,
        // both null > 0 and null <= 0 are false.
        return left?.Value > right;
    }

    /// <summary>
    /// Compares two <see cref="MoneyModel"/> values to determine which is greater.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static bool operator >=(MoneyModel? left, int right)
    {
        return left?.Value >= right;
    }

    /// <summary>
    /// Compares two <see cref="MoneyModel"/> values to determine which is less.
    /// </summary>
    /// <param name="left">The object to the left of the operator.</param>
    /// <param name="right">The object to the right of the operator.</param>
    public static bool operator <(MoneyModel? left, int right)
    {
        return left?.Value < right;
    }

    /// <summary>
    /// Follows the same lifted-null rule as the other int comparisons, so a null left gives false.
    /// </summary>
    public static bool operator <=(MoneyModel? left, int right)
    {
        return left?.Value <= right;
    }


    /// <summary>
    /// Adds the print head
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Continues the record's member list after the base members, adding a comma only when the
        // base wrote any.
        if (base.PrintMembers(builder))
            builder.Append(", ");

        builder.Append("Value = ");
        builder.Append(Value);
        builder.Append(", Currency = ");
        builder.Append(Currency);
        builder.Append(", Country = ");
        builder.Append(Country);
        builder.Append(", FormattedValue = ");
        // Reads FormattedValue, which calls ToString, so the printed form includes the
        // culture-formatted text.
        builder.Append(FormattedValue);

        return true;
    }


    /// <summary>
    /// Protected contructor for copy properties
    /// </summary>
    [SetsRequiredMembers]
    protected MoneyModel(MoneyModel original) : base(original)
    {
        // Currency and country sit in fields of this type and are copied here; Value lives in the
        // base store rather than in a field of this type.
        currency = original.currency;
        country = original.country;
    }

    /// <summary>
    /// Cntructor
    /// </summary>
    public MoneyModel() : base()
    {

    }
}
