/*
 * Exposes the full availability creation form, with every member inherited and none added.
 */
using galneTra.Platform.ViewModels.Scheduling.Availabilities.Forms;

namespace galneTra.Platform.ViewModels.Scheduling.Availabilities;

public record AvailabilityModel : CreateAvailabilityForm
{

}
