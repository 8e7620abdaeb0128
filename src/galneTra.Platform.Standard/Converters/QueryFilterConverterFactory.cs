/*
 * Lets one registration cover every QueryFilterBase-derived type by building a
 * QueryFilterConverter for the requested type.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Standard.Converters;

public class QueryFilterConverterFactory : JsonConverterFactory
{
    public override bool CanConvert(Type typeToConvert)
    {
        return typeof(QueryFilterBase).IsAssignableFrom(typeToConvert);
    }

    public override JsonConverter? CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        // The new() constraint needs a public parameterless constructor; MakeGenericType throws
        // ArgumentException otherwise.
        var converterType = typeof(QueryFilterConverter<>).MakeGenericType(typeToConvert);
        return (JsonConverter?)Activator.CreateInstance(converterType);
    }
}
