using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;

/// <summary>
/// Priority and TimePreference are applied by whatever consumes the form; this record only carries
/// them.
/// </summary>
public record ScheduleConstraint(Id Id, Id[] Items , TimePreference TimePreference, int Priority){}
