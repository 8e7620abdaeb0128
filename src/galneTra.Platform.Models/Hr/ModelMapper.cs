using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;

namespace galneTra.Platform.Models.Hr;

/// <summary>
/// Registers AutoMapper profiles for staff and job positions. Each Map call pairs an entity with
/// its view model and forms.
/// </summary>
public class ModelMapper : Standard.Models.ModelMap
{
	/// <summary>
	/// Staff status is mapped explicitly onto StaffModel. Job positions use the default
	/// member-by-name mapping for their model and both forms.
	/// </summary>
	public ModelMapper()
	{
		// View models of staff
		Map<Staff,
            StaffCreateForm,
            StaffUpdateForm>()
		.Map<Staff, StaffModel>	(map => map
			.ForMember(e => e.Status, e => e.MapFrom(e => e.ApprovalState())))
		// A staff member's department, named after it (StaffController.Departments): the job position holds it.
		.Map<Staff, DepartmentModel>(map => map
			.ForMember(e => e.Name, e => e.MapFrom(e => e.JobPosition.Department))
			.ForMember(e => e.Department, e => e.MapFrom(e => e.JobPosition.Department)));
       
		// View models of Jobs 
		Map<JobPosition,
            JobPositionModel,
            JobPositionCreateForm,
            JobPositionUpdateForm>();
	}
}
