/*
 * Submission creation form that takes every member from UpdateAdmissionForm and adds none.
 */
using galneTra.Platform.ViewModels.Admissions.Forms;

namespace galneTra.Platform.ViewModels.Admissions.Submissions.Forms;

public record CreateSubmissionForm: UpdateAdmissionForm
{ }
