using System.ComponentModel;
using System.Diagnostics;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.Standard.Models.Identifier;

/// <summary>
/// Identifier of an entity as clients, controllers and services pass it: the database key, which
/// travels as its Base36 text in routes, queries and JSON. Zero is the empty identifier.
/// </summary>
[JsonConverter(typeof(IdSerializer))]
[Newtonsoft.Json.JsonConverter(typeof(NewtonsoftIdConverter))]
[TypeConverter(typeof(IdConverter))]
[DebuggerDisplay("{ToString()}", Name = "Id")]
public readonly struct Id : IEquatable<Id>, IComparable, IComparable<Id>
{
    public Id(long value) => Value = value;

    public Id(long? value) => Value = value ?? 0;

    /// <summary>
    /// Reads the Base36 text; text that is not Base36 gives the empty identifier.
    /// </summary>
    public Id(string value) => Value = Base36.Decode(value) ?? 0;

    public long Value { get; }

    public long Number => Value;

    public static Id Empty => default;

    public bool IsEmpty => Value == 0;

    public bool IsNotEmpty => !IsEmpty;

    public bool HasValue => !IsEmpty;

    public static Id From(long? value) => new(value);

    public static Id From(Id? value) => value.GetValueOrDefault();

    public bool Equals(Id other) => Value == other.Value;

    public override bool Equals(object obj) => obj is Id id && Equals(id);

    public override int GetHashCode() => Value.GetHashCode();

    public int CompareTo(Id other) => Value.CompareTo(other.Value);

    public int CompareTo(object obj) => obj is Id id ? CompareTo(id) : 1;

    public override string ToString() => Base36.Encode(Value).Value;

    public static implicit operator Id(long value) => new(value);

    public static implicit operator Id(long? value) => new(value);

    public static implicit operator long(Id id) => id.Value;

    public static implicit operator long?(Id id) => id.IsEmpty ? null : id.Value;

    public static implicit operator string(Id id) => id.ToString();

    public static explicit operator Id(string value) => new(value);

    public static bool operator ==(Id left, Id right) => left.Equals(right);

    public static bool operator !=(Id left, Id right) => !left.Equals(right);
}
