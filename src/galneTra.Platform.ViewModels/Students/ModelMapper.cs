/*
 * Configures AutoMapper profiles that turn a Student into a display model, a search result and an
 * invoice line. The display model and the invoice line both run one after-map step, which derives
 * academic details from the student's latest registered enrolment. That step needs Enrollments and
 * each Campaign loaded on the student.
 */
using AutoMapper;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Students.Forms;

namespace galneTra.Platform.ViewModels.Students;

public class ModelMapper: ModelMap<Student, CreateStudentForm, UpdateStudentForm>
{
    public ModelMapper()
    {
        CreateMap<Student, StudentModel>()
			.AfterMap(AcademicsMap);

		// Title and IconId come from the student's account rather than from the student's own
		// members.
		CreateMap<Student, SearchModel>()
			.ForMember(o => o.Title, m => m.MapFrom(s => s.Account.FullName))
			.ForMember(o => o.IconId, m => m.MapFrom(s => s.Account.PhotoId));
		
        Map<Student, InvoiceItemModel>(e => e.AfterMap(AcademicsMap));
    }


    /// <summary>
    /// Accepts IHaveAcademicDetails so StudentModel and InvoiceItemModel share this step.
    /// </summary>
    private void AcademicsMap(Student student, IHaveAcademicDetails model)
    {
        // Skips soft-deleted and non-registered enrolments, then orders their campaigns by
        // CreatedOn, newest first; null when none qualify.
        var lastEnrollment = student.Enrollments
            .Where(e => !e.DeletedOn.HasValue && e.Status == EnrollmentStatus.Registered)
            .Select(e => e.Campaign)
            .OrderByDescending(e => e.CreatedOn)
            .FirstOrDefault();

        // With EndsOn 2024-06-30, ExpiryDate is 2024-07-03. With no enrolment it is now plus one
        // year, and Campaign is "/".
        model.Academics = new AcademicDetails
        {
            ExpiryDate = lastEnrollment?.EndsOn.GetValueOrDefault().AddDays(3) ?? DateTimeOffset.UtcNow.AddYears(1),
            Campaign = $"{lastEnrollment?.StartOn:yyyy}/{lastEnrollment?.EndsOn:yyyy}",
            CampaignId = lastEnrollment?.Id,
        };
    }
}
