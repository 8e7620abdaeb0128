using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    /// <summary>
    /// Used for key / values with a Number attribute.
    /// Primarily used to feed data to Multiple Bar charts and Pie Charts.
    /// </summary>
    public record NamedValue<TValue> : NamedValue<Id, TValue>
    {
        /// <summary>
        /// Fixes the identifier type to Id, leaving only the value type open.
        /// </summary>
        public NamedValue() { }

        /// <summary>
        /// Id keeps its default when built this way.
        /// </summary>
        public NamedValue(string name, TValue value)
        {
            Name = name;
            Value = value;
        }
    }
}
