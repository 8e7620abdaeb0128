using System.Collections.ObjectModel;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.Standard.Attributes.Validations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;

/// <summary>
///     Represents a form for creating an enrollment, containing details about the student, account, campaign, and group
///     information.
/// </summary>
/// <remarks>
///     All properties in this form correspond to identifiers required for enrollment creation. This class is
///     typically used in enrollment workflows where these associations need to be established.
/// </remarks>
public record EnrollmentCreateForm : EnrollmentUpdateForm
{
    /// <summary>
    ///     Gets or sets the unique identifier of the student.
    /// </summary>
    [NotEmpty] 
    public new Id StudentId
    {
        // The value lives in the base record's Get/Set storage rather than in an auto-property, so
        // this hides the base StudentId while sharing its stored value; reading through either
        // declaration should give the same id.
        get => Get<Id>();
        // NotEmpty on this property is the only rule shown here requiring a student for creation;
        // account, campaign and group ids carry no such check and may stay at their default.
        set => Set<Id>(value);
    }

    /// <summary>
    ///     Gets or sets the unique identifier of the account associated with this entity.
    /// </summary>
    public Id AccountId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the campaign associated with this instance.
    /// </summary>
    public Id CampaignId { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier for the group associated with this instance.
    /// </summary>
    public Id GroupId { get; set; }

    /// <summary>
    ///     Gets or sets the collection of courses associated with this enrollment entity.
    /// </summary>
    public ObservableCollection<CourseCreateForm> Courses { get; set; } = [];
}
