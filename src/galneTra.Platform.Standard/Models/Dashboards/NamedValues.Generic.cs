/*
 * Pairs a name with a set of values, serialized as "Name" and "Values".
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record NamedValues<TValue> : IHaveName
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; } = default!;

        /// <summary>
        /// default! leaves this null rather than an empty set, so it must be assigned before
        /// anything is added.
        /// </summary>
        [JsonPropertyName("Values")]
        public HashSet<TValue> Values { get; set; } = default!;
    }
}
