/*
 * Defines a named list that may carry a colour and a category, and holds a set of values of any
 * element type.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record ListValue<TList> : IHaveName, IHaveCategory
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; } = default!;

        /// <summary>
        /// Serialized in lower case as "color", unlike the other property names here.
        /// </summary>
        [JsonPropertyName("color")]
        public string? Color { get; set; }

        [JsonPropertyName("Category")]
        public string? Category { get; set; }

        /// <summary>
        /// As a set, this drops any entry equal to one already present, and records compare by
        /// their member values.
        /// </summary>
        [JsonPropertyName("Values")]
        public HashSet<TList> Values { get; set; } = [];
    }
}
