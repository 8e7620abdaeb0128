/*
 * Creation form for academic preferences. Its Enrollment takes a creation form and hides the
 * update form's Enrollment of the same name.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Schools.Settings.Forms;

public record CreateAcademicPreferenceForm : UpdateAcademicPreferenceForm
{
    // Used to instantiate a new nested child if the client does not provide an existing ID
    public CreateEnrollmentRequirementsForm? Enrollment { get; set; }
}
