/*
 * Exposes an availability as a record with every member of the availability create form.
 */
using galneTra.Academics.ViewModels.Scheduling.Availabilities.Forms;

namespace galneTra.Academics.ViewModels.Scheduling.Availabilities;

public record AvailabilityModel: AvailabilityCreateForm;
