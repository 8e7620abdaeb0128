/*
 * Extends the job position create form with optional staff and address objects alongside the
 * StaffId and AddressId it inherits.
 */
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Shared.Addresses;

namespace galneTra.Platform.ViewModels.Hr.Jobs;

public record JobPositionModel : JobPositionCreateForm
{
    public StaffModel? Staff
    {
        get;
        set;
    }
    public  AddressModel? Address
    {
        get;
        set;
    }
}
