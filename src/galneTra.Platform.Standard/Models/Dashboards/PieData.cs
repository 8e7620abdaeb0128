/*
 * Describes pie chart data: a name, an optional total and percent, and a set of ListValue levels.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record PieData : IHaveName
    {
        [JsonPropertyName("Name")]
        public string Name { get; set; } = default!;

        [JsonPropertyName("Total")]
        public int? Total { get; set; }

        [JsonPropertyName("Percent")]
        public int? Percent { get; set; }

        /// <summary>
        /// The C# name is Levels, but it is serialized under the JSON name "Values".
        /// </summary>
        [JsonPropertyName("Values")]
        public HashSet<ListValue> Levels { get; set; } = [];
    }
}
