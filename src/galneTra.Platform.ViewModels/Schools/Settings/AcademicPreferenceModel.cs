/*
 * Academic preference read model whose enrollment rules are the full requirements model instead of
 * the creation form.
 */
using galneTra.Platform.ViewModels.Schools.Settings.Forms;

namespace galneTra.Platform.ViewModels.Schools.Settings;

public record AcademicPreferenceModel : CreateAcademicPreferenceForm
{
    // Shadowing the Form's child to provide the full Model with extra fields/functionality
    public EnrollmentRequirementsModel? Enrollment { get; set; }
}
