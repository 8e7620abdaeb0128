/*
 * Admission creation form that takes every member from UpdateAdmissionForm and adds none.
 */
namespace galneTra.Platform.ViewModels.Admissions.Forms;

public record CreateAdmissionForm: UpdateAdmissionForm
{ }
