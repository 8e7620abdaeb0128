using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using Type = System.Type;

namespace galneTra.Platform.Standard.Models;

/// <summary>
/// Base class for all Query Filters
/// </summary>
public record QueryFilterBase
{
    /// <summary>
    /// Gets all configured filters as a collection of name-value tuples.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [SwaggerIgnore]
    public IEnumerable<(string Name, object Value)> Filters => _filters.Select(x => (x.Key, x.Value));

    /// <summary>
    /// Holds only non-null values, because Set removes a key instead of storing null, so Get treats
    /// a missing key and a cleared filter the same way.
    /// </summary>
    private readonly Dictionary<string, object> _filters = new();

    /// <summary>
    /// Creates an empty filter.
    /// </summary>
    public QueryFilterBase()
    {
    }

    /// <summary>
    /// Copies another filter, giving the copy its own filter dictionary.
    /// </summary>
    protected QueryFilterBase(QueryFilterBase original)
    {
        _filters = new Dictionary<string, object>(original._filters);
        _query = original._query;
    }

    /// <summary>
    /// Compares by type, remembered query and filter contents.
    /// </summary>
    public virtual bool Equals(QueryFilterBase? other) =>
        ReferenceEquals(this, other) ||
        (other is not null && EqualityContract == other.EqualityContract &&
         ReferenceEquals(_query, other._query) && _filters.Count == other._filters.Count &&
         _filters.All(x => other._filters.TryGetValue(x.Key, out var v) && Equals(x.Value, v)));

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(EqualityContract, _query, _filters.Count);

    /// <summary>
    /// Kept so Get&lt;TItem&gt; can parse a query key later even when no mapped property matched it
    /// in Add.
    /// </summary>
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    private IQueryCollection? _query;

    /// <summary>
    /// Built once per concrete filter type and shared by all instances and threads; GetOrAdd may
    /// run BuildPropertyMap more than once under a race, but every result is the same.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, Dictionary<string, (string PropertyName, Type Type)>>
        _propertyMaps = new();

    /// <summary>
    /// Overridden so records derived from this base compare by their own type in record equality.
    /// </summary>
    protected virtual Type EqualityContract => typeof(QueryFilterBase);

    /// <summary>
    /// Adds query string parameters to the filter object by mapping
    /// snake_case query keys to their corresponding C# property names.
    /// </summary>
    /// <param name="query">The incoming request query string collection.</param>
    /// <returns>The current filter instance, refreshed with data from the query.</returns>
    public QueryFilterBase Add(IQueryCollection? query)
    {
        // A null query leaves both the stored filters and the remembered query unchanged.
        if (query == null) return this;

        // A later Add replaces the remembered query, but filters parsed from earlier queries stay
        // until Reset or Remove.
        _query = query;

        // Resolve the property map once per filter type and cache it.
        var map = _propertyMaps.GetOrAdd(GetType(), BuildPropertyMap);

        foreach (var (key, value) in query)
        {
            // A key repeated in the query string arrives as several values; ToString joins them
            // with commas, so "?ids=a&ids=b" parses like "?ids=a,b".
            var raw = value.ToString();

            // Keys match property names case-insensitively, so "Class_Id" and "class_id" both
            // reach the ClassId property.
            if (raw.IsEmpty() || !map.TryGetValue(key, out var entry))
                continue;

            // A value that fails to parse is skipped silently, and any value already stored under
            // that name is kept.
            var parsed = ParseValue(raw, entry.Type);
            // Values are stored under the C# property name, not the query key, so derived
            // properties can read them with their own name.
            if (parsed != null)
                Set(parsed, entry.PropertyName);
        }

        return this;
    }

    /// <summary>
    /// Gets the value associated with the specified name.
    /// </summary>
    /// <param name="name">The name of the filter.</param>
    /// <returns>The value associated with the name.</returns>
    public object? Get(string name) => _filters.GetValueOrDefault(name);

    /// <summary>
    /// Gets the value associated with the specified name, cast to the specified type.
    /// </summary>
    /// <typeparam name="TItem">The type to cast the value to.</typeparam>
    /// <param name="name">The name of the filter.</param>
    /// <returns>The value associated with the name.</returns>
    public TItem? Get<TItem>(string name)
    {
        // A stored value takes priority over the query, so a Set after Add overrides the query
        // string.
        var data = _filters.GetValueOrDefault(name);

        if (data == null && _query != null)
        {
            // Falls back to the raw query for names with no matching property, for example a
            // property marked JsonIgnore.
            var snakeName = name.ToSnakeCase();

            if (_query.TryGetValue(snakeName, out var stringValues))
            {
                var raw = stringValues.ToString();
                if (raw.NotEmpty())
                {
                    data = ParseValue(raw, typeof(TItem));
                    // Only successful parses are cached, so an unparseable value is parsed again
                    // on each call.
                    if (data != null) _filters[name] = data; // cache for subsequent calls
                }
            }
        }

        // The cast throws InvalidCastException when the stored value has a different type than
        // TItem, for example a long read as int.
        return data != null ? (TItem)data : default;
    }

    /// <summary>
    /// Sets the specified name to the specified value.
    /// </summary>
    /// <param name="value">The value to set.</param>
    /// <param name="name">The name of the filter. This parameter must not be null.</param>
    /// <returns>The current instance of the <see cref="QueryFilterBase"/> class.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>.</exception>
    public QueryFilterBase Set(object? value, [System.Runtime.CompilerServices.CallerArgumentExpression("value")] string? name = null)
    {
        // With CallerArgumentExpression, Set(ClassId) stores under "ClassId"; a call such as
        // Set(x.Y) stores under "x.Y", so pass the name explicitly there.
        ArgumentNullException.ThrowIfNull(name);

        if (value == null)
        {
            _filters.Remove(name);
            return this;
        }

        _filters[name] = value;

        return this;
    }

    /// <summary>
    /// Removes the specified name.
    /// </summary>
    /// <param name="name">The name of the filter. This parameter must not be null.</param>
    /// <returns>The current instance of the <see cref="QueryFilterBase"/> class.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>.</exception>
    public QueryFilterBase Remove(string name)
    {
        ArgumentNullException.ThrowIfNull(name);

        _filters.Remove(name);

        return this;
    }

    /// <summary>
    /// Copies all named filters from <paramref name="source"/> into this instance.
    /// </summary>
    protected QueryFilterBase Copy(QueryFilterBase? source)
    {
        // Copying goes through Set, so values already held here are overwritten but keys missing
        // from the source are kept.
        if (source == null) return this;

        // Now copy all filter values from the source
        foreach (var (name, value) in source.Filters)
        {
            Set(value, name);
        }

        return this;
    }

    public void Reset()
    {
        // Only the stored values are cleared; the remembered query remains, so Get<TItem> can
        // still read from it.
        _filters.Clear();
    }

    /// <summary>
    /// Inspects <paramref name="filterType"/> once via reflection and returns a
    /// snake_case-query-key → (PropertyName, PropertyType) map.
    /// </summary>
    private static Dictionary<string, (string PropertyName, Type Type)> BuildPropertyMap(Type filterType)
    {
        // Case-insensitive keys are what allow query keys to match properties regardless of
        // casing.
        var map = new Dictionary<string, (string, Type)>(StringComparer.OrdinalIgnoreCase);

        foreach (var prop in filterType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            // Respect both [JsonIgnore] attributes
            if (prop.GetCustomAttribute<JsonIgnoreAttribute>() != null) continue;
            if (prop.GetCustomAttribute<Newtonsoft.Json.JsonIgnoreAttribute>() != null) continue;
            // Indexers have no single value to bind, and read-only or write-only properties cannot
            // round-trip.
            if (prop.GetIndexParameters().Length != 0) continue;
            if (!prop.CanRead || !prop.CanWrite) continue;

            var queryKey = prop.Name.ToSnakeCase();
            // TryAdd keeps the first property when two names reduce to the same snake_case key.
            map.TryAdd(queryKey, (prop.Name, prop.PropertyType));
        }

        return map;
    }

    /// <summary>
    /// Converts a raw query string value to the appropriate CLR type.
    /// Handles Id, enums, and primitive types.
    /// </summary>
    private static object? ParseValue(string raw, Type targetType)
    {
        // Unwrap Nullable<T>
        var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;

        // Id — use implicit operator
        if (underlying == typeof(Id))
            return raw.IsEmpty() ? (Id?)null : (Id)raw;

        // Array types are compared on targetType, because Nullable unwrapping does not apply to
        // them; empty entries between commas are dropped.
        if (targetType == typeof(Id[]))
        {
            return raw.Split(',', StringSplitOptions.RemoveEmptyEntries)
                      .Select(s => (Id)s.Trim()).ToArray();
        }
        if (targetType == typeof(string[]))
        {
            return raw.Split(',', StringSplitOptions.RemoveEmptyEntries)
                      .Select(s => s.Trim()).ToArray();
        }

        // bool
        if (underlying == typeof(bool))
            return bool.TryParse(raw, out var b) ? b : null;

        // int
        if (underlying == typeof(int))
            return int.TryParse(raw, out var i) ? i : null;

        // long
        if (underlying == typeof(long))
            return long.TryParse(raw, out var l) ? l : null;

        // double
        if (underlying == typeof(double))
            return double.TryParse(raw, out var d) ? d : null;

        // DateTimeOffset
        if (underlying == typeof(DateTimeOffset))
            return DateTimeOffset.TryParse(raw, out var dto) ? dto : null;

        // TimeOnly
        if (underlying == typeof(TimeOnly))
            return TimeOnly.TryParse(raw, out var to) ? to : null;

        // Enum — case-insensitive
        if (underlying.IsEnum)
            return Enum.TryParse(underlying, raw, ignoreCase: true, out var e) ? e : null;

        // Entries that are not valid enum names are left out, so "a,bogus,b" gives a two-element
        // array, and a typed array is built because the parsed items are held as object.
        if (targetType.IsArray && targetType.GetElementType()!.IsEnum)
        {
            var elemType = targetType.GetElementType()!;
            var items = raw.Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(s => Enum.TryParse(elemType, s.Trim(), ignoreCase: true, out var v) ? v : null)
                .Where(v => v != null).ToArray();
            var arr = Array.CreateInstance(elemType, items.Length);
            Array.Copy(items, arr, items.Length);
            return arr;
        }
        // string / fallback
        if (underlying == typeof(string))
            return raw;

        // Unsupported property types never produce a value, so those filters can only be set in
        // code.
        return null;
    }
}

/// <inheritdoc />
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
public class FromQueryCase : FromQueryAttribute
{
    public FromQueryCase(string name)
    {
        // The constructor sends the name through the setter so snake_case conversion happens in
        // one place.
        Name = name?.ToSnakeCase();
    }

    /// <summary>
    /// Gets or sets the public name of the property in snake_case.
    /// </summary>
    public new string? Name
    {
        get => base.Name;
        set => base.Name = value?.ToSnakeCase();
    }
}
