/*
 * Represents an amount of money with a Currency and a Country. Every arithmetic operator and every
 * MoneyModel-to-MoneyModel comparison first passes both sides through Validate. Validate turns a
 * null side into zero and rejects a mismatched currency or country unless one side is zero. Zero
 * amounts count as equal whatever their currency or country, and GetHashCode follows that rule.
 * ToString formats through the country's culture attribute, then the currency attribute, then a
 * plain fallback, and implicit conversions move values to and from Money.
 */
using System.Globalization;
using System.Numerics;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models.Currencies;

public record MoneyModel : Model,
    ISubtractionOperators<MoneyModel, MoneyModel, MoneyModel>,
    IMultiplyOperators<MoneyModel, MoneyModel, MoneyModel>,
    IDivisionOperators<MoneyModel, MoneyModel, MoneyModel>,
    IAdditionOperators<MoneyModel, MoneyModel, MoneyModel>,
    IComparisonOperators<MoneyModel, int, bool>,
    IEqualityOperators<MoneyModel, int, bool>,
    IModulusOperators<MoneyModel, MoneyModel, MoneyModel>,
    ISubtractionOperators<MoneyModel, decimal, MoneyModel>,
    IAdditionOperators<MoneyModel, decimal, MoneyModel>,
    IEquatable<MoneyModel>
{
    public decimal Value
    {
        get => Get("Value", decimal.Zero);

        set => Set(value, "Value");
    }

    public Currency Currency { get; set; }

    [JsonIgnore]
#pragma warning disable CS0108
    public Country Country { get; set; }
#pragma warning restore CS0108

    /// <summary>
    /// Always derived from ToString, so a serialized model carries the display text while any
    /// incoming value is discarded.
    /// </summary>
    public string FormattedValue
    {
        get
        {
            return ToString();
        }
        set
        {
            return; // Ignore setting for now
        }
    }

    /// <summary>
    /// Built anew on each read from the current UI culture's country and currency, so reads under
    /// different cultures can give different currencies.
    /// </summary>
    public static MoneyModel Zero
    {
        get
        {
            (string _, Country cty, Currency cur) = CultureInfo.CurrentUICulture.Get();

            return new MoneyModel
            {
                Value = decimal.Zero,
                Currency = cur,
                Country = cty
            };
        }
    }

    /// <summary>
    /// Follows the same rule as the public Equals but takes a Money: two zeros are equal whatever
    /// their currency or country.
    /// </summary>
    protected bool Equals(Money other)
    {
        if (other is null)
        {
            return false;
        }

        if (Value == decimal.Zero && other.Value == decimal.Zero)
        {
            return true;
        }

        return Value == other.Value && Currency == other.Currency && Country == other.Country;
    }

    public override int GetHashCode()
    {
        // All zero amounts share one hash, matching Equals, which treats them as equal whatever
        // their currency or country.
        if (Value == decimal.Zero)
        {
            return 0;
        }

        return HashCode.Combine(Value, (int)Currency, (int)Country);
    }

    /// <summary>
    /// Falls through three formats: a country with a CultureAttribute uses that culture's currency
    /// format, or en-US when the tag is null; otherwise the currency's Symbol, or else its Name,
    /// goes through ToCurrency; otherwise the amount is followed by the Currency enum name. A zero
    /// amount always shows Lang.Zero.
    /// </summary>
    public override string ToString()
    {
        if (Value == decimal.Zero)
        {
            return Lang.Zero;
        }

        var cultureAttr = Country.GetAttribute<CultureAttribute>();

        if (cultureAttr is not null)
        {
            // The culture's own currency symbol is used, not the Currency property, so the country
            // decides which symbol appears.
            var format = CultureInfo.GetCultureInfo(cultureAttr.IetfLanguageTag ?? "en-US");

            // Only cultures whose currency symbol is exactly "CFA" have it rewritten to "FCFA" in
            // the output.
            if (string.Equals(format.NumberFormat.CurrencySymbol, "CFA"))
            {
                return string.Format(format, "{0:C}", Value).Replace("CFA", "FCFA");
            }

            return string.Format(format, "{0:C}", Value);
        }

        var currAttr = Currency.GetAttribute<CurrencyAttribute>();
        if (currAttr is not null)
        {
            var symbol = currAttr.Symbol ?? currAttr.Name;
            
            return Value.ToCurrency(symbol);
        }

        return $"{Value} {Currency}";
    }

    /// <summary>
    /// We need to have a common Currency &amp; country in Money Model.
    /// </summary>
    private static void Validate(ref MoneyModel left, ref MoneyModel right)
    {
        // A null side becomes zero in the other side's currency and country, or in the UI
        // culture's when both are null. The checks below throw only when both amounts are
        // non-zero, so 0 in one currency combined with 5 in another passes.
        if (left is null)
        {
            (string _, Country country, Currency currency) = CultureInfo.CurrentUICulture.Get();

            left = new MoneyModel
            {
                Value = decimal.Zero,
                Currency = right?.Currency ?? currency,
                Country = right?.Country ?? country
            };
        }

        if (right is null)
        {
            right = new MoneyModel
            {
                Value = decimal.Zero,
                Currency = left.Currency,
                Country = left.Country
            };
        }

        // Country is checked before currency, so a pair that differs in both reports the country
        // message.
        if (left.Country != right.Country && left.Value != decimal.Zero && right.Value != decimal.Zero)
        {
            throw new InvalidOperationException(Lang.Cannot_divide_two_different_currencies_from_different_countries_);
        }

        if (left.Currency != right.Currency && left.Value != decimal.Zero && right.Value != decimal.Zero)
        {
            throw new InvalidOperationException(Lang.Cannot_divide_two_different_currencies_);
        }
    }

    [JsonIgnore]
    public override Id Id { get; set; }

    [JsonIgnore]
    public override DateTime CreatedOn { get; set; }

    /// <summary>
    /// Two zero amounts are equal even across currencies, so Zero values built under different
    /// cultures compare equal; non-zero amounts need a matching value, currency and country. The
    /// record's == and != operators for two MoneyModels also go through this method.
    /// </summary>
    public virtual bool Equals(MoneyModel? other)
    {
        if (other is null)
        {
            return false;
        }

        if (Value == decimal.Zero && other.Value == decimal.Zero)
        {
            return true;
        }

        return Value == other.Value && Currency == other.Currency && Country == other.Country;
    }

    /// <summary>
    /// A null MoneyModel converts to a zero Money in the current UI culture's currency and country,
    /// not to null.
    /// </summary>
    public static implicit operator Money(MoneyModel left)
    {
        if (left is null)
        {
            (string _, Country country, Currency currency) = CultureInfo.CurrentUICulture.Get();

            return new Money
            {
                Value = decimal.Zero,
                Currency = currency,
                Country = country
            };
        }

        return new Money
        {
            Value = left.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// A null Money becomes Zero, so this conversion never yields null.
    /// </summary>
    public static implicit operator MoneyModel(Money left)
    {
        if (left is null)
        {
            return Zero;
        }

        return new MoneyModel
        {
            Value = left.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }
    
    /// <summary>
    /// Returns a new copy, with null becoming Zero.
    /// </summary>
    public static MoneyModel operator +(MoneyModel value)
    {
        if (value is null)
        {
            return Zero;
        }

        return new MoneyModel
        {
            Value = value.Value,
            Currency = value.Currency,
            Country = value.Country
        };
    }

    /// <summary>
    /// Negating null gives Zero; otherwise only the sign of Value flips.
    /// </summary>
    public static MoneyModel operator -(MoneyModel value)
    {
        if (value is null)
        {
            return Zero;
        }

        return new MoneyModel
        {
            Value = -value.Value,
            Currency = value.Currency,
            Country = value.Country
        };
    }

    public static MoneyModel operator +(MoneyModel left, MoneyModel right)
    {
        // Validate may replace a null side with a zero, so both operands are non-null after this
        // call.
        Validate(ref left, ref right);

        // Result keeps left's currency and country, or right's when left is zero; after Validate
        // these match right unless one side is zero.
        return new MoneyModel
        {
            Value = left.Value + right.Value,
            Currency = left.Value == decimal.Zero ? right.Currency : left.Currency,
            Country = left.Value == decimal.Zero ? right.Country : left.Country
        };
    }

    public static MoneyModel operator -(MoneyModel left, MoneyModel right)
    {
        Validate(ref left, ref right);

        // Uses the same currency rule as addition: 0 - 5 takes right's currency and country and
        // yields -5.
        return new MoneyModel
        {
            Value = left.Value - right.Value,
            Currency = left.Value == decimal.Zero ? right.Currency : left.Currency,
            Country = left.Value == decimal.Zero ? right.Country : left.Country
        };
    }

    /// <summary>
    /// Multiplication, division and remainder always keep left's currency and country, even when
    /// left is zero and right is not.
    /// </summary>
    public static MoneyModel operator *(MoneyModel left, MoneyModel right)
    {
        Validate(ref left, ref right);

        return new MoneyModel
        {
            Value = left.Value * right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// A null or zero right side reaches decimal division by zero, which throws
    /// DivideByZeroException.
    /// </summary>
    public static MoneyModel operator /(MoneyModel left, MoneyModel right)
    {
        Validate(ref left, ref right);

        return new MoneyModel
        {
            Value = left.Value / right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    public static MoneyModel operator %(MoneyModel left, MoneyModel right)
    {
        Validate(ref left, ref right);

        return new MoneyModel
        {
            Value = left.Value % right.Value,
            Currency = left.Currency,
            Country = left.Country
        };
    }

    /// <summary>
    /// Comparisons use only Value after Validate, so a null side counts as zero, and differing
    /// currencies throw unless one side is zero.
    /// </summary>
    public static bool operator >(MoneyModel left, MoneyModel right)
    {
        Validate(ref left, ref right);

        return left.Value > right.Value;
    }

    public static bool operator <(MoneyModel left, MoneyModel right)
    {
        Validate(ref left, ref right);

        return left.Value < right.Value;
    }

    /// <summary>
    /// The int overloads skip Validate and ignore currency. A null left lifts to a null decimal, so
    /// == is false, != is true and every ordering operator is false.
    /// </summary>
    public static bool operator ==(MoneyModel? left, int right)
    {
        return left?.Value == right;
    }

    public static bool operator !=(MoneyModel? left, int right)
    {
        return left?.Value != right;
    }

    public static bool operator >(MoneyModel? left, int right)
    {
        return left?.Value > right;
    }

    public static bool operator >=(MoneyModel? left, int right)
    {
        return left?.Value >= right;
    }

    public static bool operator <(MoneyModel? left, int right)
    {
        return left?.Value < right;
    }

    public static bool operator <=(MoneyModel? left, int right)
    {
        return left?.Value <= right;
    }

    /// <summary>
    /// The decimal overloads give the same null results explicitly: false for every operator except
    /// !=, which is true.
    /// </summary>
    public static bool operator ==(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return false;
        }

        return left.Value == right;
    }

    public static bool operator !=(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return true;
        }

        return left.Value != right;
    }

    public static bool operator >(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return false;
        }

        return left.Value > right;
    }

    public static bool operator >=(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return false;
        }

        return left.Value >= right;
    }

    public static bool operator <(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return false;
        }

        return left.Value < right;
    }

    public static bool operator <=(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return false;
        }

        return left.Value <= right;
    }

    /// <summary>
    /// Adding or subtracting a plain decimal keeps currency and country through a with-copy. Unlike
    /// the MoneyModel operators, a null left gives null rather than Zero.
    /// </summary>
    public static MoneyModel? operator -(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return null;
        }

        return left with { Value = left.Value - right };
    }

    public static MoneyModel? operator +(MoneyModel? left, decimal right)
    {
        if (left is null)
        {
            return null;
        }

        return left with { Value = left.Value + right };
    }
}
