/*
 * System.Text.Json converter for nullable Id values that accepts null, number and string tokens
 * and writes empty ids as JSON null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Identifier;

public class IdNullSerializer : JsonConverter<Id?>
{
    /// <summary>
    /// With HandleNull set, Read is called for null tokens as well.
    /// </summary>
    public override bool HandleNull => true;

    public override Id? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null) return null;
        // Long keys (accounts, account books) come from the server as JSON numbers.
        if (reader.TokenType == JsonTokenType.Number) return reader.GetInt64();
        // Any other token is read as a string, and GetString throws for tokens that are not
        // strings.
        return new Id(reader.GetString());
    }

    public override void Write(Utf8JsonWriter writer, Id? value, JsonSerializerOptions options)
    {
        if (value == null || value.Value.IsEmpty)
        {
            writer.WriteNullValue();
            return;
        }
        
        // Non-empty ids are always written as strings, including ids that were read from numbers.
        writer.WriteStringValue((String?)value);
    }
}
