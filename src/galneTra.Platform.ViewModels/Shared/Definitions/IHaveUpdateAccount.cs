using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Platform.ViewModels.Shared.Definitions;

/// <summary>
/// Marks an update form that carries the editable form of its account, which may be absent.
/// </summary>
public interface IHaveUpdateAccount
{
    AccountUpdateForm? Account { get; }
}
