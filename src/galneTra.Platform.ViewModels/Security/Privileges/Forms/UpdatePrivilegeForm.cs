/*
 * Holds an account's read and write flags in the base model's store through Get and Set, and each
 * flag reads false until it is set.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security.Privileges.Forms;

public record UpdatePrivilegeForm : Model
{
    /// <summary>
    /// Reads true whenever both flags are false, as on a fresh form, and otherwise returns the
    /// stored value; setting None stores only that value and leaves CanRead and CanWrite as they
    /// were.
    /// </summary>
    public bool None { get => (!CanRead && !CanWrite) || Get(nameof(None), false); set => Set(value, nameof(None)); }
    public bool CanWrite { get => Get(nameof(CanWrite), false); set => Set(value, nameof(CanWrite)); }
    public bool CanRead { get => Get(nameof(CanRead), false); set => Set(value, nameof(CanRead)); }
}
