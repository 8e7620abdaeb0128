using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations.Campaigns;

namespace galneTra.Academics.Reporting.Shared.Definition;

/// <summary>
/// A student with the newest enrollment, its group and campaign, the school and the principal of
/// the school's organization (who signs certificates), as the builders take them.
/// </summary>
public sealed record ReportStudent(
    Student Entity,
    Enrollment? EnrollmentEntity,
    StudentModel Student,
    EnrollmentModel? Enrollment,
    GroupModel? Group,
    CampaignModel? Campaign,
    SchoolModel? School,
    StaffModel? Principal);
