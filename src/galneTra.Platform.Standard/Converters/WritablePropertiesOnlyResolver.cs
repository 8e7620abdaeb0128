/*
 * Removes the properties Newtonsoft.Json marks not writable from each contract, so read-only
 * properties are neither serialized nor deserialized.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace galneTra.Platform.Standard.Converters;

public class WritablePropertiesOnlyResolver : DefaultContractResolver
{
    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
    {
        return [.. base.CreateProperties(type, memberSerialization).Where(e => e.Writable)];
    }
}
