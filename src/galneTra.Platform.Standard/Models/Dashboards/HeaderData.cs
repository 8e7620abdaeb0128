/*
 * Describes a dashboard header with an optional title, subtitle and total, plus a list of
 * statistic values, serialized under JSON names equal to the property names.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record HeaderData
    {
        [JsonPropertyName("Title")]
        public string? Title { get; set; }

        [JsonPropertyName("SubTitle")]
        public string? SubTitle { get; set; }

        [JsonPropertyName("Total")]
        public long? Total { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so callers can add entries directly.
        /// </summary>
        [JsonPropertyName("Values")]
        public List<StatisticValue> Values { get; set; } = [];
    }
}
