/*
 * Display model for a salary, with all the creation form's fields plus the staff member and class
 * group it belongs to.
 */
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Hr.Salaries.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;
namespace galneTra.Platform.ViewModels.Hr.Salaries;

public record SalaryModel : CreateSalaryForm
{
    public StaffModel Staff { get; set; } = null!;

    public GroupModel Group { get; set; } = null!;
}
