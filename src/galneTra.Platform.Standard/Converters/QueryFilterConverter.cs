using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;


namespace galneTra.Platform.Standard.Converters;

/// <summary>
/// Serializes and deserializes HQL filter keys without requiring <c>PropertyNameCaseInsensitive</c>.
/// WHY: Filter keys are HQL fragments — case is significant. C# property names must remain PascalCase
/// for code readability, while the JSON wire format uses snake_case keys matching the HQL field names.
/// This converter bridges that gap at the serialization boundary so the core deserializer stays strict.
/// </summary>
internal sealed class QueryFilterConverter<TFilter> : JsonConverter<TFilter> where TFilter : QueryFilterBase, new()
{
    // Cache the property map per converter type — reflection is expensive
    // and the result is invariant for a given TFilter.
    private static readonly Lazy<Dictionary<string, (string PropertyName, Type PropertyType)>> _propertyMap =
        new(BuildPropertyMap);

    /// <summary>
    /// Writes only the entries in Filters, not the filter's declared properties, and skips null
    /// values entirely.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, TFilter? value, JsonSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        foreach (var (key, filterValue) in value.Filters)
        {
            if (filterValue is null)
                continue;

            // Applies the caller's naming policy to each key, so "FirstName" becomes "first_name"
            // under a snake-case policy and stays unchanged when no policy is set.
            var jsonName = options.PropertyNamingPolicy?.ConvertName(key) ?? key;

            writer.WritePropertyName(jsonName);
            // Serializes by runtime type so values stored as object keep their concrete shape.
            JsonSerializer.Serialize(writer, filterValue, filterValue.GetType(), options);
        }

        writer.WriteEndObject();
    }

    public override TFilter Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null yields null despite the non-nullable return type.
        if (reader.TokenType == JsonTokenType.Null)
            return default!;

        if (reader.TokenType != JsonTokenType.StartObject)
            throw new JsonException($"Expected StartObject token when deserializing {typeof(TFilter).Name}, got {reader.TokenType}.");

        var filter = new TFilter();
        var propertyMap = _propertyMap.Value;

        // Read the JSON object as a temporary JsonDocument so we can inspect each property name
        // before deciding how to deserialize its value — property types drive the typed path,
        // but unknown keys still need to survive the round-trip without data loss.
        using var jsonDoc = JsonDocument.ParseValue(ref reader);
        var root = jsonDoc.RootElement;

        foreach (var prop in root.EnumerateObject())
        {
            // The map is case-insensitive, so "First_Name" and "first_name" both hit the same
            // property.
            if (propertyMap.TryGetValue(prop.Name, out var info))
            {
                // Known property — deserialize to its declared type using the caller's options.
                object? value = prop.Value.ValueKind == JsonValueKind.Null
                    ? null
                    : JsonSerializer.Deserialize(prop.Value.GetRawText(), info.PropertyType, options);

                // Explicit nulls and values that deserialize to null are never set, so they leave
                // the filter untouched.
                if (value is not null)
                    filter.Set(value, info.PropertyName);
            }
            else
            {
                // Unknown key — store as a raw JsonElement so no data is lost in the round-trip.
                // The filter visitor decides how to interpret it downstream.
                var pascalName = prop.Name.ToPascalCase();
                var rawValue = DeserializeRawElement(prop.Value);
                if (rawValue is not null)
                    filter.Set(rawValue, pascalName);
            }
        }

        return filter;
    }

    /// <summary>
    /// Builds a case-insensitive property lookup from the TFilter type, mapping JSON key
    /// (snake_case alias) to C# property name and property type.
    /// WHY: <c>prop.Name.ToSnakeCase()</c> is the inverse of the <c>ToPascalCase()</c> used in
    /// the visitor pattern — consistent aliasing contract across the codebase.
    /// </summary>
    private static Dictionary<string, (string PropertyName, Type PropertyType)> BuildPropertyMap()
    {
        // TryAdd keeps the first property when two names collapse to the same snake_case key.
        var result = new Dictionary<string, (string, Type)>(StringComparer.OrdinalIgnoreCase);

        foreach (var prop in typeof(TFilter).GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (prop.GetCustomAttribute<JsonIgnoreAttribute>() != null) continue;
            if (prop.GetCustomAttribute<Newtonsoft.Json.JsonIgnoreAttribute>() != null) continue;
            if (prop.GetIndexParameters().Length > 0) continue;
            // Read-only and write-only properties are excluded because Read must be able to set
            // the value.
            if (!prop.CanRead || !prop.CanWrite) continue;

            var jsonKey = prop.Name.ToSnakeCase();
            result.TryAdd(jsonKey, (prop.Name, prop.PropertyType));
            // Also accept the declared name, which Write emits when no naming policy is set.
            result.TryAdd(prop.Name, (prop.Name, prop.PropertyType));
        }

        return result;
    }

    /// <summary>
    /// Coerces a raw JsonElement into a CLR object for unknown-key round-tripping.
    /// WHY: Typed deserialization is impossible without knowing the target property; this path
    /// keeps ad-hoc filters working (e.g. forward-compatible API contracts).
    /// </summary>
    private static object? DeserializeRawElement(JsonElement element) => element.ValueKind switch
    {
        JsonValueKind.String => element.GetString(),
        JsonValueKind.Number when element.TryGetInt32(out var i) => i,
        JsonValueKind.Number when element.TryGetInt64(out var l) => l,
        JsonValueKind.Number when element.TryGetDouble(out var d) => d,
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        JsonValueKind.Array => DeserializeRawArray(element),
        JsonValueKind.Null => null,
        _ => element.GetRawText()
    };

    /// <summary>
    /// Flattens every element to a string; non-string items keep their raw JSON text, so 1 becomes
    /// "1" and a nested object becomes its literal text.
    /// </summary>
    private static string[] DeserializeRawArray(JsonElement element)
    {
        var list = new List<string>();

        foreach (var item in element.EnumerateArray())
        {
            list.Add(item.ValueKind == JsonValueKind.String
                ? item.GetString()!
                : item.GetRawText());
        }

        return [.. list];
    }
}
