/*
 * Contract for an account property whose type must be an AccountUpdateForm with a public
 * parameterless constructor.
 */
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Platform.ViewModels.Shared.Definitions;

public interface IHaveAccountModel<T> where T : AccountUpdateForm, new()
{
    T? Account { get; set; }
}
