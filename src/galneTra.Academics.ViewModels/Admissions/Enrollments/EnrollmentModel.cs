using System.Collections.ObjectModel;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security.Approvals;
using galneTra.Platform.ViewModels.Security.Approvals;

namespace galneTra.Academics.ViewModels.Admissions.Enrollments;

/// <summary>
///     Represents an enrollment model containing details about an enrollment record, including related entities and
///     user-facing properties.
/// </summary>
/// <remarks>
///     EnrollmentModel extends <see cref="EnrollmentCreateForm" /> and the core model types with additional properties
///     that are intended for presentation or application logic. It supports multiple interfaces to ensure consistent naming
///     and approval handling across the platform. All properties are suitable for data binding in user interfaces.
/// </remarks>
[Approval]
public record EnrollmentModel : EnrollmentCreateForm, IHaveFullName, IApproval
{
    /// <summary>
    ///     Gets or sets the unique identifier for the approval associated with this entity.
    /// </summary>
    public Id? ApprovalId { get; set; }

    #region shortcuts

    /// <summary>
    ///     Gets or sets the unique identifier for the section associated with this stream.
    /// </summary>
    public Id? SectionId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the associated track.
    /// </summary>
    public Id? TrackId { get; set; }

    #endregion

    #region profile

    /// <summary>
    ///     Gets or sets the id of the photo of the Student.
    /// </summary>
    public Id? PhotoId { get; set; }

    /// <summary>
    ///     Gets or sets the Full name of the Student the current Enrollment belongs to.
    /// </summary>
    public string? FullName { get; set; }

    /// <summary>
    ///     Gets or sets the name of the section associated with this Enrollment.
    /// </summary>
    public string? Section { get; set; }

    /// <summary>
    ///     Gets or sets the name of the campaign associated with the current course or activity.
    /// </summary>
    public string? CampaignName { get; set; }

    /// <summary>
    ///     Gets or sets the name of the track associated with the current item.
    /// </summary>
    public string? TrackName { get; set; }

    /// <summary>
    ///     Gets or sets the name of the group associated with this entity.
    /// </summary>
    public string? GroupName { get; set; }

    /// <summary>
    ///     Gets or sets the name of the plan associated with this entity.
    /// </summary>
    public string? PlanName { get; set; }

    /// <summary>
    ///     Gets or sets the phone number of the Account associated with this Enrollment.
    /// </summary>
    public string? PhoneNumber { get; set; }

    /// <summary>
    ///     Gets or sets the Email of the Account associated with this Enrollment.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    ///     Gets or sets the color that represents the current status.
    /// </summary>
    public string? StatusColor { get; set; }
    
    /// <summary>
    ///     Gets or sets a value indicating that the current <see cref="ItemApproval"/> status can be <see cref="ApprovalStatus.Fail"/>.
    /// </summary>
    public bool CanFail { get; set; }
    
    /// <summary>
    ///     Gets or sets a value indicating that the current <see cref="ItemApproval"/> status can be <see cref="ApprovalStatus.Approved"/>.
    /// </summary>
    public bool CanAccept { get; set; }

    /// <summary>
    ///     Gets or sets the Date and Time the current <see cref="EnrollmentModel"/> started.
    /// </summary>
    public DateTime? StartOn { get; set; }

    /// <summary>
    ///     Gets or sets the Date and Time the current <see cref="EnrollmentModel"/> ended.
    /// </summary>
    public DateTime? EndsOn { get; set; }

    /// <summary>
    ///     Gets or sets the approval information associated with this entity.
    /// </summary>
    public ApprovalModel? Approval { get; set; }

    /// <summary>
    ///     Gets or sets the courses associated with this Enrollment.
    /// </summary>
    public virtual ObservableCollection<CourseModel> Courses { get; set; } = [];

    #endregion
}
