/*
 * Newtonsoft.Json counterpart of the nullable Id converter: empty or absent ids are written as
 * null, and every non-null token is read through its string form.
 */
using Newtonsoft.Json;

namespace galneTra.Platform.Standard.Models.Identifier;

public class NewtonsoftIdConverter : JsonConverter<Id?>
{
    public override void WriteJson(JsonWriter writer, Id? value, JsonSerializer serializer)
    {
        if (value == null || value.Value.IsEmpty)
        {
            writer.WriteNull();
            return;
        }
        
        writer.WriteValue((String?)value.Value);
    }

    public override Id? ReadJson(JsonReader reader, Type objectType, Id? existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null) return null;
        // Numbers become their ToString text, so a number token 42 yields an Id built from the
        // string "42".
        return new Id(reader.Value?.ToString());
    }
}
