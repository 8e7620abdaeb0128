/*
 * System.Text.Json converter for non-nullable Id that maps JSON null to Id.Empty and writes
 * Id.Empty as null, so an empty id survives a round trip.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Models.Identifier;

public class IdSerializer : JsonConverter<Id>
{
    public override bool HandleNull => true;

    public override Id Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null) return Id.Empty;
        // Identity entities (accounts) keep long keys, which the server writes as JSON numbers.
        if (reader.TokenType == JsonTokenType.Number) return reader.GetInt64();
        // The null-forgiving operator only silences the compiler, because null tokens are already
        // handled above.
        return (Id)reader.GetString()!;
    }

    public override void Write(Utf8JsonWriter writer, Id value, JsonSerializerOptions options)
    {
        // Empty ids are written as null, which Read turns back into Id.Empty.
        if (value.IsEmpty)
        {
            writer.WriteNullValue();
            return;
        }
        
        writer.WriteStringValue((String?)value);
    }
}
