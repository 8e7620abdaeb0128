using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Platform.ViewModels.Shared.Definitions;

/// <summary>
/// Marks a create form that carries the sign-up form of its account.
/// </summary>
public interface IHaveCreateAccount
{
    AccountCreateForm? Account { get; }
}
