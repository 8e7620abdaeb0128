using AutoMapper;
using AutoMapper.Internal;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Students.Forms;

namespace galneTra.Academics.Models.Schools;

/// <summary>Maps schools and students to and from the forms and models that 051's controllers take and give.</summary>
public class ModelMapper : galneTra.Platform.Standard.Models.ModelMap
{
    public ModelMapper()
    {
        Map<School, SchoolModel, SchoolCreateForm, SchoolUpdateForm>();
        // A school's organization is written through its own routes (Add creates it, then sets OrganizationId); the
        // forms give an empty organization form when none was sent, which would be stored as a new organization (or
        // flattened to OrganizationId 0).
        this.Internal().ForAllPropertyMaps(e => e.TypeMap.DestinationType == typeof(School)
                                && e.DestinationName is nameof(School.Organization) or nameof(School.OrganizationId)
                                && typeof(SchoolUpdateForm).IsAssignableFrom(e.TypeMap.SourceType), (_, e) => e.Ignore());

        Map<Student, StudentModel, StudentCreateForm, StudentUpdateForm>();
        this.Internal().ForAllMaps((map, e) =>
        {
            if (map.SourceType == typeof(Student) && map.DestinationType == typeof(StudentModel))
                e.AfterMap((student, model) => AcademicsMap((Student)student, (StudentModel)model));
        });
    }

    /// <summary>The student's latest campaign (of its loaded enrollments): its years, and a card that expires three
    /// days after it ends; with none, a year from now.</summary>
    private static void AcademicsMap(Student student, StudentModel model)
    {
        var campaign = student.Enrollments
            .Where(e => !e.DeletedOn.HasValue && e.Campaign is not null)
            .Select(e => e.Campaign)
            .MaxBy(e => e.CreatedOn);
        model.Academics = new AcademicDetails
        {
            ExpiryDate = campaign?.EndsOn.GetValueOrDefault().AddDays(3) ?? DateTimeOffset.UtcNow.AddYears(1),
            Campaign = $"{campaign?.StartOn:yyyy}/{campaign?.EndsOn:yyyy}",
            CampaignId = campaign?.Id,
        };
    }
}
