using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    /// <summary>
    /// Used for key / values with a Number attribute.
    /// Primarily used to feed data to Multiple Bar charts and Pie Charts.
    /// </summary>
    public record NamedValue<TId, TValue> : IHaveName
    {
        /// <summary>
        /// Id, Name and Value are marked non-null but stay at their defaults until set.
        /// </summary>
        public NamedValue() { }

        /// <summary>
        /// The parameter order is name, id, value, unlike the property order.
        /// </summary>
        public NamedValue(string name, TId id, TValue value)
        {
            Name = name;
            Id = id;
            Value = value;
        }

        [JsonPropertyName("Id")]
        public TId Id { get; set; } = default!;

        [JsonPropertyName("Name")]
        public string Name { get; set; } = default!;

        /// <summary>
        /// A string kept apart from Value. It is serialised as given and not derived from Value.
        /// </summary>
        [JsonPropertyName("Number")]
        public string? Number { get; set; }

        [JsonPropertyName("Value")]
        public TValue Value { get; set; } = default!;

        /// <summary>
        /// Rank of the value in its list (debtors, payments), set by the caller.
        /// </summary>
        public int? Position { get; set; }
    }
}
