using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using System.Text.Json.Serialization;

namespace galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;

/// <summary>
/// Priority and TimePreference are applied by whatever consumes the form; this record only carries
/// them.
/// </summary>
public record ScheduleConstraint(Id Id, Id[] Items , TimePreference TimePreference, int Priority)
{
    /// <summary>
    /// A teacher or room picked with no further constraint: no items, no time preference, priority 0. The JSON
    /// reader takes this one and sets the other properties by name.
    /// </summary>
    [JsonConstructor]
    public ScheduleConstraint(Id id) : this(id, [], default, 0) { }
}
