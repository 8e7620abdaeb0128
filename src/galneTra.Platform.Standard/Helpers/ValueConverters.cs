using System.Linq.Expressions;
using System.Text.Json;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace galneTra.Platform.Standard.Helpers;

#region ValueConverters

///// <summary>
///// Provides value converters for various data types to be used with Entity Framework Core.
///// These converters allow for custom serialization and deserialization of properties,
///// enabling users to store complex data types in the database and convert them to
///// and from primitive types (like strings) as needed.
///// </summary>
public static class ValueConverters
{
    #region DbObject Converter and Comparer

    ///// <summary>
    ///// Gets a converter for serializing and deserializing <see cref="DbObject"/> objects.
    ///// </summary>
    public static ValueConverter<object?, string?> DbObjectConverter =>
        new(
            v => v == null ? null : System.Text.Json.JsonSerializer.Serialize<object>(new DbObject().Serialize(v)),
            v => string.IsNullOrWhiteSpace(v) ? null : new DbObject().FromString<DbObject>(v, default));

    #endregion DbObject Converter and Comparer

    #region Uri Converter and Comparer

    /// <summary>
    /// Gets a converter for serializing and deserializing <see cref="Uri"/> objects.
    /// </summary>
    /// <remarks>
    /// This converter handles conversion to and from the string representation of a
    /// <see cref="Uri"/> object. It uses the original string format of the URI when
    /// serializing and attempting to reconstruct the <see cref="Uri"/> object from the string
    /// when deserializing. If the string cannot be converted to a valid Uri,
    /// an exception may be thrown, depending on the original URI's properties.
    /// </remarks>
    public static ValueConverter<Uri, string> UriConverter =>
        new(
            v => v.OriginalString,
            v => new Uri(v, UriKind.RelativeOrAbsolute));

    #endregion Uri Converter and Comparer

    #region Object Comparer and Converter

    /// <summary>
    /// A value comparer for complex type comparisons, particularly used to evaluate whether 
    /// two object instances are equal. This comparer leverages the Equals method of the object type.
    /// </summary>
    public static ValueComparer<object> ObjectComparer => new(
        (c1, c2) => c1.Equals(c2),
        e => e.GetHashCode(),
        e => e);

    /// <summary>
    /// A converter that transforms an object into a string and vice versa.
    /// This is particularly useful for handling complex data types that
    /// require serialization for database storage.
    /// </summary>
    public static ValueConverter<object?, string> ObjectConverter =>
        new(
            v => JsonSerializer.Serialize(v, (JsonSerializerOptions?)null),
            v => JsonSerializer.Deserialize<object>(v, (JsonSerializerOptions?)null)!);

    #endregion Object Comparer and Converter

    #region List Converter and Comparer

    /// <summary>
    /// A converter that transforms a list of strings into a single string representation, 
    /// where elements are separated by a specified delimiter (e.g., a semicolon) for storage,
    /// and vice versa for retrieval from the database.
    /// </summary>
    public static ValueConverter<List<string>, string> ListConverter =>
        new ValueConverter<List<string>, string>(v => string.Join(';', v),
            v => v.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList());

    #endregion List Converter and Comparer

    #region Dictionary Converter and Comparer

    /// <summary>
    /// A ValueComparer used to compare instances of a dictionary with string keys
    /// and string array values. This comparer determines equality based on
    /// the sequence of key-value pairs and their hash codes.
    /// </summary>
    public static ValueComparer<Dictionary<string, string[]>> DictionaryComparer
        => new(
            (c1, c2) => c1!.Count == c2!.Count && c1.Zip(c2, (a, b) => a.Key == b.Key
                && (a.Value == b.Value || (a.Value != null && b.Value != null && a.Value.SequenceEqual(b.Value)))).All(x => x),
            e => e.Aggregate(0,
                (a, v) => HashCode.Combine(a, v.Key.GetHashCode())),
            e => e.ToDictionary(k => k.Key, v => v.Value == null ? v.Value! : v.Value.ToArray()));

    /// <summary>
    /// Converts dictionaries containing string keys and string array values
    /// to and from JSON representation for database storage.
    /// This converter is used by Entity Framework Core to serialize and deserialize
    /// complex object properties, enabling the storage of dictionary data in a relational db.
    /// </summary>
    public static ValueConverter<Dictionary<string, string[]>, string> DictionaryConverter =>
        new(
            v => JsonSerializer.Serialize(v, (JsonSerializerOptions?)null),
            v => JsonSerializer.Deserialize<Dictionary<string, string[]>>(v, (JsonSerializerOptions?)null)!);

    #endregion Dictionary Converter and Comparer

    #region String Array Converter and Comparer

    /// <summary>
    /// Provides a converter for serializing and deserializing string arrays to and from
    /// the database. The string array values are concatenated into a single string using
    /// a semicolon as the delimiter when stored, and split back into an array when retrieved
    /// from the database.
    /// </summary>
    public static ValueConverter<string[], string> StringArrayConverter =>
        new ValueConverter<string[], string>(v => string.Join(';', v),
            v => v.Split(';', StringSplitOptions.RemoveEmptyEntries));

    #endregion String Array Converter and Comparer
}

///// <summary>
///// Represents a converter that transforms a <see cref="DateTimeOffset"/> instance
///// to or from its equivalent <see cref="long"/> value, representing the number of ticks
///// between the <see cref="DateTimeOffset"/> and the UTC time. This converter is primarily
///// used for serialization and deserialization of <see cref="DateTimeOffset"/> objects.
/////
///// Note: This might be used for DateTime. Casting DateTime to DateTimeOffset causes
///// the DateTime to been converted to the local time of the machine wher the application is running.
/////
///// </summary>
/////
///// <remarks>
///// This converter can be useful when working with systems or databases that require
///// DateTimeOffset data to be stored in an integral format. The conversion process is
///// achieved using the UtcDateTime property of the <see cref="DateTimeOffset"/> structure,
///// ensuring a consistent representation in UTC.
///// </remarks>
///// <seealso cref="ValueConverter{TModel, TProvider}"/>
///// <seealso cref="DateTimeOffset"/>
public class DateTimeOffsetToUtcDateTimeTicksConverter() : ValueConverter<DateTimeOffset, long>(v => v.UtcDateTime.Ticks
                                                                                                     .ToLong()!
                                                                                                     .Value,
                                                                                                v => new DateTimeOffset(v, TimeSpan.Zero))
{
    /// <summary>
    /// Lets a convention or selector build this converter for every non-nullable DateTimeOffset
    /// property mapped to a long column.
    /// </summary>
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(DateTimeOffset),
            typeof(long),
            _ => new DateTimeOffsetToUtcDateTimeTicksConverter());
}

///// <summary>
///// Represents a converter that converts a nullable <see cref="DateTimeOffset"/> value to or from its
///// equivalent UTC <see cref="TimeSpan"/> Ticks representation.
///// </summary>
///// <remarks>
///// This converter is used by Entity Framework Core to store and retrieve nullable
///// <see cref="DateTimeOffset"/> values as UTC Ticks in the database.
///// </remarks>
public class NullableDateTimeOffsetToUtcDateTimeTicksConverter()
    : ValueConverter<DateTimeOffset?, long?>(
        v => v.HasValue ? v.Value.UtcTicks : null,
        v => v.HasValue ? new DateTimeOffset(v.Value, TimeSpan.Zero) : null)
{
    /// <summary>
    /// Null stays null both ways; a value is stored as its UTC ticks and read back with a zero
    /// offset, so the original offset is never restored.
    /// </summary>
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(DateTimeOffset?),
            typeof(long?),
            _ => new NullableDateTimeOffsetToUtcDateTimeTicksConverter());
}

/// <summary>
/// Stores a DateTimeOffset as text to whole-second precision with its offset, so sub-second parts
/// are dropped on save.
/// </summary>
public class DateTimeOffsetSecondsConverter : ValueConverter<DateTimeOffset, string>
{
    /// <summary>
    /// Produces values such as 2024-01-01T12:30:00+02:00; reading depends on this exact pattern, so
    /// changing it leaves stored rows readable only through the numeric fallback.
    /// </summary>
    private const string _format = "yyyy-MM-ddTHH:mm:sszzz";

    public DateTimeOffsetSecondsConverter() : base(
        v => v.ToString(_format),
        v => ParseDateTimeOffset(v))
    {
    }

    /// <summary>
    /// Tries the exact format first, then falls back to a bare integer. Any other text throws,
    /// which fails the whole query materialisation.
    /// </summary>
    private static DateTimeOffset ParseDateTimeOffset(string v)
    {
        if (!DateTimeOffset.TryParseExact(v, _format, null, System.Globalization.DateTimeStyles.None, out var result))
        {
            // The fallback passes the number to the DateTimeOffset ticks constructor, so the value
            // is read as ticks at UTC, not as seconds.
            if (!long.TryParse(v, out var ticks))
            {
                throw new InvalidOperationException($"Invalid DateTimeOffset value: {v}");
            }

            return new DateTimeOffset(ticks, TimeSpan.Zero);
        }

        return result;
    }
}

/// <summary>
/// Same rules as the non-nullable converter; a null model value maps to a null column and back.
/// </summary>
public class NullableDateTimeOffsetSecondsConverter : ValueConverter<DateTimeOffset?, string?>
{
    private const string _format = "yyyy-MM-ddTHH:mm:sszzz";

    public NullableDateTimeOffsetSecondsConverter() : base(
        v => v.HasValue ? v.Value.ToString(_format) : null,
        v => v == null ? null : ParseNullable(v))
    {
    }

    /// <summary>
    /// Only reached for non-null column values; the null check sits in the constructor lambda.
    /// </summary>
    private static DateTimeOffset? ParseNullable(string v)
    {
        if (!DateTimeOffset.TryParseExact(v, _format, null, System.Globalization.DateTimeStyles.None, out var result))
        {
            if (!long.TryParse(v, out var ticks))
            {
                throw new InvalidOperationException($"Invalid DateTimeOffset value: {v}");
            }

            return new DateTimeOffset(ticks, TimeSpan.Zero);
        }

        return result;
    }
}

///// <summary>
///// Converter for converting TimeSpan to ticks and vice versa.It handles the storage of
///// TimeSpan values using their tick representation in a database.
///// </summary>
public class TimeSpanToTicksConverter() : ValueConverter<TimeSpan, long>(v => v.Ticks, v => TimeSpan.FromTicks(v))
{
    /// <summary>
    /// Lossless round trip: a TimeSpan and its tick count map one to one, for example 1.5 seconds
    /// becomes 15000000.
    /// </summary>
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(TimeSpan),
            typeof(long),
            _ => new TimeSpanToTicksConverter());
}

/// <summary>
/// Both directions dereference the value directly, so the lambdas are only valid for non-null
/// values.
/// </summary>
public class NullableTimeSpanToTicksConverter() : ValueConverter<TimeSpan?, long?>(v => v!.Value.Ticks, v => TimeSpan.FromTicks(v!.Value))
{
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(TimeSpan?),
            typeof(long?),
            _ => new NullableTimeSpanToTicksConverter());
}

/// <summary>
/// The final false argument means EF Core does not pass nulls through this converter. Reading back
/// relies on an implicit long-to-Id conversion.
/// </summary>
public class IdToLongConverter() : ValueConverter<Id, long>(v => v.Value, v => v, false)
{
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(Id),
            typeof(long),
            _ => new IdToLongConverter());
}

/// <summary>
/// The info entry advertises long? as the provider type while the converter itself targets long.
/// </summary>
public class NullableIdToLongConverter() : ValueConverter<Id?, long>(v => v!.Value.Value, v => v, false)
{
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(Id?),
            typeof(long?),
            _ => new NullableIdToLongConverter());
}

/// <summary>
/// Stores names in lower case, e.g. a member named Page becomes "page". Reading upper-cases the
/// first letter of the stored name (EntityKind compares names ignoring case, and takes any name).
/// </summary>
public class EntityKindToStringConverter() : ValueConverter<EntityKind, string>(
    v => v.ToString().ToLowerInvariant(),
    v => (EntityKind)v.FirstCharToUpperInvariant(), false)
{
    public static ValueConverterInfo DefaultInfo { get; }
        = new(
            typeof(EntityKind),
            typeof(string),
            _ => new EntityKindToStringConverter());
}

/// <summary>
/// Compares enum members by value; the snapshot is the value itself because enums are immutable.
/// </summary>
public class EntityKindValueComparer() : ValueComparer<EntityKind>((c1, c2) => c1 == c2,
    e => e.GetHashCode(), e => e);
#endregion ValueConverters
