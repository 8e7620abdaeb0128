/*
 * Classifies types as primitive-like, converts loosely typed values into a target property type,
 * and compares or formats such values. ParsePrimitive first unwraps Nullable<T> and returns values
 * already of the target type. It converts enums, offsets and other objects directly, and sends
 * strings through ParseFromString, whose switch tries type-specific parsers before falling back to
 * Convert.ChangeType. Failures in any step are caught, passed to the optional onError callback and
 * turned into null. IsPrimitive caches its answer per type in a shared concurrent dictionary, and
 * IsCollection uses it to exclude primitive-like types.
 */
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Reflection;

namespace galneTra.Platform.Standard.Extensions;

public static class PrimitiveExtensions
{
    /// <summary>
    /// IsPrimitive catches concrete enum types through IsEnum; the typeof(Enum) entry matches only
    /// System.Enum itself.
    /// </summary>
    private static readonly HashSet<Type> _primitiveTypes = [
        typeof(string), typeof(char),
        typeof(int), typeof(uint), typeof(long), typeof(ulong),
        typeof(short), typeof(ushort), typeof(byte), typeof(sbyte),
        typeof(float), typeof(double), typeof(decimal), typeof(bool),
        typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(DateOnly), typeof(TimeOnly),
        typeof(Guid), typeof(Enum), typeof(Id)];

    /// <summary>
    /// Shared across threads. Under contention GetOrAdd may run the factory more than once for the
    /// same type, which is harmless because the answer depends only on the type.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, bool> _isPrimitiveCache = new();

    public static bool IsEnum<T>(this T @object)
    {
        // Calls GetType on the instance, so a null argument throws NullReferenceException.
        return @object.GetType().IsEnum || @object.GetType().Unwrap().IsEnum;
    }

    public static bool IsPrimitive<T>(this T @object)
    {
        return IsPrimitive(@object.GetType());
    }

    public static object? ParsePrimitive(this PropertyInfo propertyInfo, string? value, CultureInfo? cultureInfo = null, Action<Exception>? onError = null)
    {
        return ParsePrimitive(propertyInfo.PropertyType, value, cultureInfo, onError);
    }

    public static T? ParsePrimitive<T>(this Type propertyType, object? value, CultureInfo? cultureInfo = null, Action<Exception>? onError = null)
    {
        var parsedObject = ParsePrimitive(propertyType, value, cultureInfo, onError);
        // The cast sits outside ParsePrimitive's try, so a result of another type throws
        // InvalidCastException instead of reaching onError. A boxed int requested as long is one
        // example.
        return parsedObject != null ? (T)parsedObject : default;
    }

    public static object? ParsePrimitive(this Type propertyType, object? value, CultureInfo? cultureInfo = null, Action<Exception>? onError = null)
    {
        object? TryParseDateTime(string stringValue, CultureInfo? culture)
        {
            // Fast-path offset detection
            int lastSpace = stringValue.LastIndexOf(' ');
            // Looks for a trailing token of the form +hh:mm or -hh:mm after the last space, such
            // as the " +05:00" at the end of a timestamp.
            if (lastSpace >= 0 && lastSpace + 6 <= stringValue.Length)
            {
                var tail = stringValue[(lastSpace + 1)..];

                if ((tail[0] == '+' || tail[0] == '-') &&
                    tail.Length == 6 &&
                    tail[3] == ':')
                {
                    // Always TryParse first
                    if (DateTimeOffset.TryParse(
                            stringValue,
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None,
                            out var fastParsed))
                    {
                        // Text with an offset comes back as a UTC DateTime: 10:15:00 +05:00 yields
                        // 05:15 with Kind Utc, while the plain DateTime.TryParse paths below keep
                        // the clock time as parsed.
                        return fastParsed.UtcDateTime;
                    }

                    // ---- Only here do exact matching ----
                    // Covers: "dd-MMM-yy HH:mm:ss +05:00" AND "dd-MMM-yy HH:mm:ss zzz"
                    if (DateTimeOffset.TryParseExact(
                            stringValue,
                            "dd-MMM-yy HH:mm:ss zzz",
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None,
                            out var offsetExact))
                    {
                        return offsetExact.UtcDateTime;
                    }

                    if (DateTimeOffset.TryParseExact(
                            stringValue,
                            "dd-MMM-yy HH:mm:ss K",
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None,
                            out var offsetExact2))
                    {
                        return offsetExact2.UtcDateTime;
                    }
                }
            }

            // ---- Normal DateTime formats ----
            if (DateTime.TryParse(stringValue, culture, DateTimeStyles.None, out var dt))
                return dt;

            // URL-decoding turns %20 and + into spaces, so query-string text that failed above can
            // still parse.
            if (DateTime.TryParse(WebUtility.UrlDecode(stringValue), culture, DateTimeStyles.None, out dt))
                return dt;

            if (DateTime.TryParseExact(stringValue, "d/M/yyyy h:mm:ss tt", culture, DateTimeStyles.None, out dt))
                return dt;

            // ---- Exact formats ----
            if (DateTimeOffset.TryParseExact(stringValue, "dd-MMM-yy HH:mm:ss zzz",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out var dto))
                return dto.UtcDateTime;

            // K also accepts a trailing Z, which the ±hh:mm check above rejects, so such text
            // first reaches the exact formats here.
            if (DateTimeOffset.TryParseExact(stringValue, "dd-MMM-yy HH:mm:ss K",
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out var dto2))
                return dto2.UtcDateTime;

            if (DateTime.TryParseExact(stringValue, "dd-MMM-yy HH:mm:ss K",
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dt2))
                return dt2;

            // A DateTime target that matches nothing yields null without an exception, so onError
            // is not invoked for it.
            return null; // last resort
        }

        try
        {
            //Handle Nullables and Nullable Enums as well..
            var underlyingPropertyType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;

            object? ParseFromString(string stringValue)
            {
                // Blank or whitespace-only text means no value for every target type, string
                // included.
                if (string.IsNullOrWhiteSpace(stringValue)) { return null; }

                switch (underlyingPropertyType)
                {
                    // A when-clause whose TryParse returns false falls through to later cases and
                    // finally to Convert.ChangeType, which throws for such types and so ends in
                    // the catch. Enum parsing ignores case and also accepts numeric text such as
                    // "2".
                    case var t when t.IsEnum && Enum.TryParse(underlyingPropertyType, stringValue, true, out object? enumVal):
                        return enumVal;

                    case var t when t == typeof(TimeSpan) && TimeSpan.TryParse(stringValue, cultureInfo, out var ts):
                        return ts;

                    case var t when t == typeof(DateOnly) && DateOnly.TryParse(stringValue, cultureInfo, out var d):
                        return d;

                    case var t when t == typeof(TimeOnly) && TimeOnly.TryParse(stringValue, cultureInfo, out var time):
                        return time;

                    case var t when t == typeof(char):
                        return stringValue.Length > 0 ? stringValue[0] : '\0';

                    case var t when t == typeof(string):
                        return stringValue;

                    case var t when t == typeof(int):
                        // The As calls throw on malformed or out-of-range text, such as "300" for
                        // byte, and the catch turns that into null. The default branch handles
                        // uint, ulong, ushort and sbyte instead.
                        return stringValue.As<int>(cultureInfo);

                    case var t when t == typeof(long):
                        return stringValue.As<long>(cultureInfo);

                    case var t when t == typeof(short):
                        return stringValue.As<short>(cultureInfo);

                    case var t when t == typeof(byte):
                        return stringValue.As<byte>(cultureInfo);

                    case var t when t == typeof(float):
                        return stringValue.As<float>(cultureInfo);

                    case var t when t == typeof(double):
                        return stringValue.As<double>(cultureInfo);

                    case var t when t == typeof(decimal):
                        return stringValue.As<decimal>(cultureInfo);

                    case var t when t == typeof(bool) && bool.TryParse(stringValue, out bool boolVal):
                        return boolVal;

                    case var t when t == typeof(bool?) && bool.TryParse(stringValue, out bool boolNullable):
                        return boolNullable;

                    // Text that is not true/false is read as a number: "1" gives true, while "0"
                    // or "5" give false.
                    case var t when t == typeof(bool) && int.TryParse(stringValue, NumberStyles.Any, cultureInfo, out int intBool):
                        return intBool == 1;

                    case var t when t == typeof(bool?) && int.TryParse(stringValue, NumberStyles.Any, cultureInfo, out int intNullableBool):
                        return intNullableBool == 1;

                    case var t when t == typeof(DateTime):
                        return TryParseDateTime(stringValue, cultureInfo);

                    case var t when t == typeof(DateTimeOffset) && DateTimeOffset.TryParse(stringValue, cultureInfo, DateTimeStyles.None, out var dto):
                        return dto;

                    case var t when t == typeof(DateTimeOffset) && DateTimeOffset.TryParse(WebUtility.UrlDecode(stringValue), cultureInfo, DateTimeStyles.None, out var dto2):
                        return dto2;

                    // ISO-like
                    case var t when t == typeof(DateTimeOffset) && DateTimeOffset.TryParseExact(stringValue, "dd-MMM-yy HH:mm:ss zzz", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var exactOffset):
                        return exactOffset;

                    // Alternate format with +05:00 offset
                    case var t when t == typeof(DateTimeOffset) && DateTimeOffset.TryParseExact(stringValue, "dd-MMM-yy HH:mm:ss K", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var alternateOffset):
                        return alternateOffset;

                    case var t when t == typeof(Guid):
                        return Guid.Parse(stringValue);

                    case var t when t == typeof(Id):
                        return new Id(stringValue);

                    default:
                        // Anything unmatched, unlisted numeric types included, goes to
                        // Convert.ChangeType, which throws if the string cannot be converted.
                        return Convert.ChangeType(stringValue, underlyingPropertyType, cultureInfo);
                }
            };

            // Order matters: a value already of the target type or its unwrapped type is returned
            // unchanged before any conversion. An enum becomes the target enum member with the
            // same numeric value. A DateTimeOffset for a DateTime target keeps its clock time and
            // drops the offset, so 10:15 +05:00 gives 10:15. Other values go through
            // Convert.ChangeType, so 2.5 as int gives 2 by rounding to even.
            return value switch
            {
                null => null,
                _ when propertyType.IsInstanceOfType(value) => value,
                _ when underlyingPropertyType.IsInstanceOfType(value) => value,
                Enum when underlyingPropertyType.IsEnum => Enum.ToObject(underlyingPropertyType, value),
                DateTimeOffset dto when underlyingPropertyType == typeof(DateTime) => dto.DateTime,
                string stringValue => ParseFromString(stringValue),
                _ => Convert.ChangeType(value, Nullable.GetUnderlyingType(propertyType) ?? propertyType, cultureInfo)
            };
        }
        catch (Exception e)
        {
            if (onError != null) { onError.Invoke(e); }
            // Every failure, from a throwing parser to a ChangeType with no conversion, reaches
            // here; the callback sees the exception and the caller only gets null.
            return null;
        }
    }

    /// <summary>
    /// Parses text into a number type with the given culture's formats; bad text throws.
    /// </summary>
    public static T As<T>(this string value, CultureInfo? culture) where T : IParsable<T> => T.Parse(value, culture);

    /// <summary>
    /// Formats a primitive with the given culture, as its text round-trips through As.
    /// </summary>
    public static string? SerializePrimitive(this object value, CultureInfo culture) => value is IFormattable formattable ? formattable.ToString(null, culture) : value.ToString();

    /// <summary>
    /// Values that are not long are rendered in invariant culture and parsed as integers. Int 42
    /// gives 42 and double 3.0 renders as "3" and gives 3, while 3.5 or "abc" give null.
    /// </summary>
    public static long? ToLong(this object? value) => value switch
    {
        null => null,
        long number => number,
        _ => long.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : null
    };

    public static bool PrimitiveEquals(this Type propertyInfoType, object? val1, object? val2)
    {
        // Unwrap nullable if needed
        var type = propertyInfoType.Unwrap();

        // java.util.Objects.equals-like behavior:
        var comparer = typeof(EqualityComparer<>).MakeGenericType(type);
        // EqualityComparer<T>.Default for the unwrapped type is looked up through reflection on
        // every call.
        var defaultComparer = comparer.GetProperty("Default")?.GetValue(null);

        // Find Equals(T, T)
        var equalsMethod = comparer.GetMethod("Equals", [type, type]);

        // Fallback to object.Equals if something goes wrong
        if (equalsMethod == null)
            return object.Equals(val1, val2);

        // A null on either side is compared directly, so null and 0 differ for int.
        if (val1 == null || val2 == null)
            return val1 == null && val2 == null;
        // Both values must be instances of the unwrapped type; Invoke throws for others, such as a
        // long passed for an int property.
        return (bool)equalsMethod.Invoke(defaultComparer, [val1, val2])!;
    }

    public static bool IsPrimitive(this Type type)
    {
        // Fast cache lookup
        return _isPrimitiveCache.GetOrAdd(type, t =>
        {
            var raw = t.Unwrap();

            // Besides CLR primitives such as int and double, any enum, EntityKind and the members
            // of _primitiveTypes count, so string, Guid and DateTime are primitive-like here.
            return raw.IsPrimitive
                   || raw.IsEnum
                   || raw == typeof(EntityKind)
                   || _primitiveTypes.Contains(raw);
        });
    }

    public static bool IsCollection(this Type type)
    {
        // Primitive-like types are never collections. Otherwise arrays qualify, and a generic type
        // qualifies when it or one of its interfaces is ICollection<T>. List<int> and
        // Dictionary<K,V> qualify, while IEnumerable<int> and IReadOnlyList<int> do not. A
        // non-generic class deriving from List<int> is rejected by the generic check.
        if (type.IsPrimitive()) return false;

        // Handle arrays
        if (type.IsArray) return true;

        // Must be generic to be a collection
        if (!type.IsGenericType) return false;

        // Check interfaces or the type itself
        return type.GetInterfaces().Append(type)
                   .Any(i => i.IsGenericType &&
                             i.GetGenericTypeDefinition() == typeof(ICollection<>));
    }
}
