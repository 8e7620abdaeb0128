using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Admissions.Enrollments;

/// <summary>
///     Represents the hierarchical levels associated with a student's enrollment, including section, campaign, track,
///     group, enrollment, and account identifiers.
/// </summary>
/// <remarks>
///     Use this record to encapsulate all relevant identifiers that define a student's placement within an
///     educational program or administrative structure. All properties are optional and may be null if a particular level
///     does not apply or information is unavailable.
/// </remarks>
public record EnrollmentLevel : Model
{
    /// <summary>
    ///     Gets or sets the unique identifier for the section associated with this stream.
    /// </summary>
    public Id? SectionId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the campaign associated with this instance.
    /// </summary>
    public Id? CampaignId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the associated track.
    /// </summary>
    public Id? TrackId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the group associated with this instance.
    /// </summary>
    public Id? GroupId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the current enrollment.
    /// </summary>
    public Id? EnrollmentId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the associated student, falling back to the id of
    ///     <see cref="Student" /> when none was set.
    /// </summary>
    public Id? StudentId
    {
        // The explicitly set id wins; only while none was set does this read through to Student,
        // so clearing it with null brings back Student's id rather than leaving it empty. Setting
        // Student after a StudentId was set never changes what this returns, so the two can
        // disagree.
        get => field ?? Student?.Id;
        // The setter writes only the backing field and leaves Student untouched, which keeps the
        // fallback above independent of assignment order in object initializers and the conversion
        // below.
        set;
    }

    /// <summary>
    ///     Gets or sets the unique identifier for the associated account.
    /// </summary>
    public Id? AccountId { get; set; }

    /// <summary>
    ///     Gets or sets the student associated with this Enrollment.
    /// </summary>
    public StudentModel? Student { get; set; }

    /// <summary>
    ///     Converts an <see cref="EnrollmentModel" /> instance to an <see cref="EnrollmentLevel" /> instance.
    /// </summary>
    /// <param name="enrollment">
    ///     The <see cref="EnrollmentModel" /> instance to convert. Cannot be null.
    /// </param>
    /// <returns>
    ///     A new <see cref="EnrollmentLevel" /> instance initialized with values from the specified <paramref name="enrollment" />.
    /// </returns>
    public static implicit operator EnrollmentLevel(EnrollmentModel enrollment) => new()
    {
        SectionId = enrollment.SectionId,
        CampaignId = enrollment.CampaignId,
        TrackId = enrollment.TrackId,
        GroupId = enrollment.GroupId,
        EnrollmentId = enrollment.Id,
        StudentId = enrollment.StudentId,
        AccountId = enrollment.AccountId
    };
}
