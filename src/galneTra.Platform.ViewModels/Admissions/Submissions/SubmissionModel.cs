/*
 * Submission display record that adds no members to Standard.Models.Model.
 */
namespace galneTra.Platform.ViewModels.Admissions.Submissions;

public record SubmissionModel: Standard.Models.Model
{ }
