/*
 * Adds the target staff member and entity kind to the update form's read and write flags.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Security.Privileges.Forms;

public record CreatePrivilegeForm : UpdatePrivilegeForm
{
    public Id StaffId { get; set; }
    public EntityKind Entity { get; set; }
}
