/*
 * Holds base-36 text (0-9 then A-Z) as a value type that converts to and from non-negative longs
 * and increments as text. Encode and Decode share the digit and power tables. The implicit
 * operators send every long conversion through them, so negative longs become Empty and
 * undecodable text becomes null or 0. Equality, hashing and ordering use the stored string, not
 * the decoded number.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Extensions;


namespace galneTra.Platform.Standard.Constructs.Types;

/// <summary>
/// Base36Serializer handles JSON, and Base36Converter handles string conversion through
/// TypeDescriptor.
/// </summary>
[JsonConverter(typeof(Base36Serializer))]
[TypeConverter(typeof(Base36Converter))]
[DebuggerDisplay("{Value}", Name = "Base36")]
public readonly struct Base36 : IEquatable<Base36>, IComparable, IComparable<Base36>
{
    /// <summary>
    /// A character's index is its digit value: 'A' is 10 and 'Z' is 35.
    /// </summary>
    private static ReadOnlySpan<byte> Base36Chars => [(byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6',
                                                           (byte)'7', (byte)'8', (byte)'9', (byte)'A', (byte)'B', (byte)'C', (byte)'D', (byte)'E', (byte)'F',
                                                           (byte)'G', (byte)'H', (byte)'I', (byte)'J', (byte)'K', (byte)'L', (byte)'M', (byte)'N', (byte)'O',
                                                           (byte)'P', (byte)'Q', (byte)'R', (byte)'S', (byte)'T', (byte)'U', (byte)'V', (byte)'W', (byte)'X',
                                                           (byte)'Y', (byte)'Z'];
    /// <summary>
    /// Powers 36^0 to 36^12; long.MaxValue needs 13 base-36 digits, hence Decode's 13-character
    /// limit.
    /// </summary>
    private static ReadOnlySpan<long> Pow36 => [1, 36, 1296, 46656, 1679616, 60466176, 2176782336, 78364164096, 2821109907456, 101559956668416,
                                                     3656158440062976, 131621703842267136, 4738381338321616896];

    /// <summary>
    /// Stores 32 lowercase hex digits, which is longer than Decode accepts.
    /// </summary>
    public Base36(Guid base36) => Value = base36.ToString("N");

    public Base36(long value) => Value = Encode(value).Value;
    
    /// <summary>
    /// The text is stored unchanged, without validation or case folding.
    /// </summary>
    public Base36(string b36) => Value = b36;


    public string Value { get; }

    public static Base36 Empty { get => new(string.Empty); }

    public bool IsEmpty { get => Value.IsEmpty() || Value.Equals("0"); }


    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    public static Base36 Encode(long? number) => (number.HasValue && number >= 0) ? Encode(number.Value) : Empty;

    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    public static Base36 Encode(long number)
    {
        if (number < 0)
            return Empty;

        if (number == 0) return (Base36)"0";

        try
        {
            var sb = new StringBuilder(13);

            do
            {
                // Prepends the lowest digit each round: 1295 gives 'Z' then 'Z', yielding "ZZ",
                // and 36 yields "10".
                sb.Insert(0, (char)Base36Chars[(byte)(number % 36)]);
                number /= 36;

            } while (number != 0);

            return (Base36)sb.ToString();
        }
        catch
        {
            return Empty;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    public static long? Decode(string base36)
    {
        try
        {
            // The length limit is checked before quotes and spaces are stripped.
            if (base36.IsEmpty() || base36.Length > 13)
                return null;

            // Quoted or lowercase input such as "\"zz\"" decodes like "ZZ".
            base36 = base36.Replace("\"", "").Trim().ToUpper();

            var value = 0L;

            for (var i = 0; i < base36.Length; i++)
            {
                var base36Char = base36[i];
                var indexOf = Base36Chars.IndexOf((byte)base36Char);

                if (indexOf == -1) return null;

                // Digits are weighted from the right: "ZZ" is 35*36 + 35 = 1295. Overflow throws
                // inside checked, and the catch returns null.
                value = checked(value + indexOf * Pow36[base36.Length - 1 - i]);
            }

            return value;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveOptimization)]
    public static Base36 Next(string base36)
    {
        const byte zeroCharByte = (byte)'0';
        const byte lastCharByte = (byte)'Z';

        base36 = (base36 ?? throw new ArgumentNullException(nameof(base36)))?.ToUpper();
        var chars = base36.ToCharArray().AsSpan();

        var hasCarry = false;

        // A 'Z' becomes '0' and carries left; any other digit moves to its successor and stops the
        // walk, so "19" becomes "1A".
        for (var i = base36.Length - 1; i >= 0; --i)
        {
            var ch = base36[i];
            hasCarry = (ch >= lastCharByte);
            chars[i] = hasCarry ? (char)zeroCharByte : (char)Base36Chars[Base36Chars.IndexOf((byte)ch) + 1];
            if (!hasCarry)
                break;
        }

        // A carry past the first digit prepends "1": "ZZ" becomes "100".
        return (Base36)(hasCarry ? $"1{chars}" : chars.ToString());
    }

    /// <summary>
    /// Two values that IsEmpty reports as empty are equal; otherwise the comparison is ordinal and
    /// case-sensitive.
    /// </summary>
    public bool Equals(Base36 other)
    {
        if (Value.IsEmpty() && !other.Value.IsEmpty()) return false;

        if (other.Value.IsEmpty() && !Value.IsEmpty()) return false;

        if (other.Value.IsEmpty() && Value.IsEmpty()) return true;

        return Value?.Equals(other.Value) ?? false;
    }

    public int CompareTo(Base36 other)
    {
        // Ordinal, not numeric: "Z" sorts after "10" though 35 < 36, and the comparison operators
        // inherit this.
        return string.CompareOrdinal(Value, other.Value);
    }

    public override bool Equals(object? obj) => obj is Base36 b36 && Equals(b36);
    /// <summary>
    /// Empty values hash to 0, matching Equals.
    /// </summary>
    public override int GetHashCode() => Value.IsEmpty() ? 0 : Value.GetHashCode();

    public int CompareTo(object? obj)
    {
        Base36 second;

        // Strings compare through the implicit conversion; null and other types return -1.
        switch (obj)
        {
            case Base36:
                second = (Base36)obj;
                break;
            case string str:
                second = str;
                break;
            default:
                return -1;
        }

        return string.CompareOrdinal(Value, second.Value);
    }

    public static Base36 operator ++(Base36 base36) => Next(base36);
    public static bool operator ==(Base36 a, Base36 b) => a.Equals(b);
    public static bool operator !=(Base36 a, Base36 b) => !a.Equals(b);
    
    public static bool operator <(Base36 left, Base36 right)
    {
        return left.CompareTo(right) < 0;
    }

    public static bool operator >(Base36 left, Base36 right)
    {
        return left.CompareTo(right) > 0;
    }

    public static bool operator <=(Base36 left, Base36 right)
    {
        return left.CompareTo(right) <= 0;
    }

    public static bool operator >=(Base36 left, Base36 right)
    {
        return left.CompareTo(right) >= 0;
    }

    public static implicit operator string(Base36  base36) => base36.Value;
    public static implicit operator Base36(string base36) => new(base36);

    /// <summary>
    /// Undecodable text converts to 0; the long? conversion keeps null instead.
    /// </summary>
    public static implicit operator long(Base36  base36) => Decode(base36.Value).GetValueOrDefault();
    public static implicit operator long? (Base36  base36) => Decode(base36.Value);
    public static implicit operator Base36(long  base36) => Encode(base36);

    public override string ToString() => Value;
}
