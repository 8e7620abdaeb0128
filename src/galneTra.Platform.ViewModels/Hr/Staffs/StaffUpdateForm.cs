/*
 * Holds the editable staff fields: an optional supervisor, a job position update form and an
 * optional account update form. Supervisor and account go through the base Model's Get and Set,
 * while JobPosition is a plain auto-property.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record StaffUpdateForm
    : Model, IHaveUpdateAccount, IHaveAccountModel<AccountUpdateForm>
{
    public Id? SupervisorId
    {
        get => Get<Id?>();
        set => Set(value);
    }

    public JobPositionUpdateForm JobPosition { get; set; } = new();
    public AccountUpdateForm? Account
    {
        get => Get<AccountUpdateForm?>();
        set => Set(value);
    }
}
