/*
 * Submission update form that adds no members to Standard.Models.Model.
 */
namespace galneTra.Platform.ViewModels.Admissions.Submissions.Forms;

public record UpdateSubmissionForm: Standard.Models.Model
{ }
