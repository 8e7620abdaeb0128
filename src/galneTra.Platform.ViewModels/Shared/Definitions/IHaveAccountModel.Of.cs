/*
 * Marks a model that exposes an editable account form through Account.
 */
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Platform.ViewModels.Shared.Definitions;

public interface IHaveAccountModel
{
    AccountUpdateForm Account { get; set; }
}
