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
    }
}
