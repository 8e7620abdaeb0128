/*
 * Narrows the named value to a nullable int, with constructors that set the id, name and value in
 * different combinations.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record NamedValue : NamedValue<int?>
    {
        public NamedValue() { }

        /// <summary>
        /// Value is left at its default of null for entries that carry only an identity.
        /// </summary>
        public NamedValue(Id id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Id is left unset here, so it keeps its default.
        /// </summary>
        public NamedValue(string name, int? value)
        {
            Name = name;
            Value = value;
        }

        public NamedValue(Id id, string name, int? value)
        {
            Id = id;
            Name = name;
            Value = value;
        }
    }
}
