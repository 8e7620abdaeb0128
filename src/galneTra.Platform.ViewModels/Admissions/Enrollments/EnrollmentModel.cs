/*
 * Holds an enrollment for display and approval by extending the creation form with names, contact
 * details, status flags, dates and a list of courses. The extra SectionId and TrackId, together
 * with inherited ids such as CampaignId, GroupId, StudentId and AccountId, are what
 * EnrollmentLevel's implicit conversion copies into its compact summary.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Platform.ViewModels.Studies.Courses;

namespace galneTra.Platform.ViewModels.Admissions.Enrollments;

[Approvable]
public record EnrollmentModel : CreateEnrollmentForm, IHaveFullName
{
    #region Properties

    public Id? SectionId { get; set; }
    public Id? TrackId { get; set; }
    public Id? PhotoId { get; set; }
    public string? FullName { get; set; }
    public string? Section { get; set; }
    public string? CampaignName { get; set; }
    public string? TrackName { get; set; }
    public string? GroupName { get; set; }
    public string? BillingPlan { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Email { get; set; }
    public string? StatusColor { get; set; }
    public bool CanFail { get; set; }
    public bool CanAccept { get; set; }
    public DateTime? StartOn { get; set; }
    public DateTime? EndsOn { get; set; }
    public virtual ObservableCollection<CourseModel> Courses { get; set; }

    #endregion

    public EnrollmentModel()
    {
        // Starts Courses as an empty collection so callers can add courses at once without a null
        // check. The public setter can still replace it or set it to null.
        Courses = new ObservableCollection<CourseModel>();
    }
}
