/*
 * Update form for academic preferences. Its only own member is an optional enrollment requirements
 * child that the derived forms redeclare with richer types.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Schools.Settings.Forms;

public record UpdateAcademicPreferenceForm : Model
{
    // Optional: Can be updated if this should point to a different requirement profile
    public UpdateEnrollmentRequirementsForm? Enrollment { get; set; }
}
