/*
 * Reads and writes TimeSpan as a JSON string.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Converters;

public class TimeSpanConverter : JsonConverter<TimeSpan>
{
    public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A null token parses an empty string, which throws FormatException.
        return TimeSpan.Parse(reader.GetString() ?? string.Empty);
    }

    public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options)
    {
        // Uses the constant format: 90 minutes becomes "01:30:00".
        writer.WriteStringValue(value.ToString());
    }
}
