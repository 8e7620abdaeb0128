/*
 * Adds to the job position update fields the staff id it belongs to and an optional address id.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Hr.Jobs.Forms;

public record JobPositionCreateForm : JobPositionUpdateForm
{
    public Id StaffId
    {
        get;
        set;
    }
    
    public Id? AddressId
    {
        get;
        set;
    }
}
