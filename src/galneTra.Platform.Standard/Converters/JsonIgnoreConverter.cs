/*
 * Makes System.Text.Json refuse any IRootEntity in either direction: both Read and Write throw
 * NotSupportedException.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Converters;

public class JsonIgnoreConverter : JsonConverter<IRootEntity>
{
    public override IRootEntity Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        throw new NotSupportedException("Deserialization is disabled for this entity.");
    }

    public override void Write(Utf8JsonWriter writer, IRootEntity value, JsonSerializerOptions options)
    {
        throw new NotSupportedException("Serialization is disabled for this entity.");
    }

    /// <summary>
    /// Overridden so the converter applies to every type assignable to IRootEntity, not just the
    /// interface itself.
    /// </summary>
    public override bool CanConvert(Type objectType)
    {
        return objectType.IsAssignableTo(typeof(IRootEntity));
    }
}
