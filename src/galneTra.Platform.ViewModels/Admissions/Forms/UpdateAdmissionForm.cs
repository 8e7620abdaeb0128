/*
 * Admission update form, and the base of both creation forms; it declares no members itself.
 */
namespace galneTra.Platform.ViewModels.Admissions.Forms;

public record UpdateAdmissionForm: Standard.Models.Model
{ }
