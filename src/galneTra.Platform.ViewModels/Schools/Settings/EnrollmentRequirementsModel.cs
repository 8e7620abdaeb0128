/*
 * Read model for enrollment rules that adds nothing to the creation form.
 */
using galneTra.Platform.ViewModels.Schools.Settings.Forms;

namespace galneTra.Platform.ViewModels.Schools.Settings;

public record EnrollmentRequirementsModel : CreateEnrollmentRequirementsForm
{
}
