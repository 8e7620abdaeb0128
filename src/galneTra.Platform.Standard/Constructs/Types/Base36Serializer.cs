/*
 * Converts Base36 to and from a JSON string, through the attribute on the struct.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Extensions;

namespace galneTra.Platform.Standard.Constructs.Types;

public class Base36Serializer : JsonConverter<Base36>
{
    public override Base36 Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return new Base36(reader.GetString());
    }

    public override void Write(Utf8JsonWriter writer, Base36 value, JsonSerializerOptions options)
    {
        // Empty values are written as JSON null; others go between quotes as raw text without
        // validation.
        writer.WriteRawValue(value.ToString().IsEmpty() ? "null" : $"\"{value}\"", true);
    }
}
