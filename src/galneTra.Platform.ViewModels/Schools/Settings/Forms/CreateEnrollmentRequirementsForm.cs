/*
 * Creation form for enrollment requirements that reuses the update form's fields unchanged.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.ViewModels.Schools.Settings.Forms;

public record CreateEnrollmentRequirementsForm : UpdateEnrollmentRequirementsForm
{
}
