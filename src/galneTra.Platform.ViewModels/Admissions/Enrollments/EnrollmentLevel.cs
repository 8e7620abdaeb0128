/*
 * Builds a compact record of an enrollment's ids from an EnrollmentModel through an implicit
 * conversion.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Students;

namespace galneTra.Platform.ViewModels.Admissions.Enrollments;

public record EnrollmentLevel : Model
{
    #region Properties

    private Id? _studentId;
    public Id? SectionId { get; set; }
    public Id? CampaignId { get; set; }
    public Id? TrackId { get; set; }
    public Id? GroupId { get; set; }
    public Id? EnrollmentId { get; set; }

    public Id? StudentId
    {
        // Returns an explicitly set id first and otherwise falls back to the attached Student's
        // Id. If neither exists, the result is null. Setting null brings the fallback back.
        get => _studentId ?? Student?.Id;
        set => _studentId = value;
    }

    public Id? AccountId { get; set; }
    public StudentModel? Student { get; set; }

    #endregion

    #region Impl.

    /// <summary>
    /// Lets any EnrollmentModel be assigned where an EnrollmentLevel is expected. EnrollmentId
    /// takes the enrollment's own Id, and Student stays unset. A null enrollment throws
    /// NullReferenceException on the first property read.
    /// </summary>
    public static implicit operator EnrollmentLevel(EnrollmentModel enrollment) =>
        new()
        {
            SectionId = enrollment.SectionId,
            CampaignId = enrollment.CampaignId,
            TrackId = enrollment.TrackId,
            GroupId = enrollment.GroupId,
            EnrollmentId = enrollment.Id,
            StudentId = enrollment.StudentId,
            AccountId = enrollment.AccountId
        };

    #endregion
}
