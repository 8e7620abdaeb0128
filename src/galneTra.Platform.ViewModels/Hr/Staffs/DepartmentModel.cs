/*
 * Holds a department name, an optional Department value and an observable, initially empty list of
 * staff.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record DepartmentModel
    : Model
{
    public string Name { get; set; } = default!;
    public string? Department { get; set; }
    public ObservableCollection<StaffModel> Staffs { get; set; } = [];
}
