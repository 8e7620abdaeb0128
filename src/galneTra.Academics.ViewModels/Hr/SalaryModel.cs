/*
 * Read model of a salary line that adds loaded staff and group models.
 */
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Hr.Staffs;

namespace galneTra.Academics.ViewModels.Hr;

public record SalaryModel : SalaryCreateForm
{
    public StaffModel Staff { get; set; }
    public GroupModel Group { get; set; }
}
