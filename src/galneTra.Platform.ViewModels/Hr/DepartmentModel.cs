/*
 * Department view model holding a name and the staff assigned to it.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Hr;

public record DepartmentModel : Model
{
    public string Name { get; set; }

    /// <summary>
    /// Left out of data-contract serialization; it starts as an empty collection, so it is never
    /// null after construction.
    /// </summary>
    [IgnoreDataMember]
    public ObservableCollection<Staffs.StaffModel> Staffs { get; set; } = new();
}
