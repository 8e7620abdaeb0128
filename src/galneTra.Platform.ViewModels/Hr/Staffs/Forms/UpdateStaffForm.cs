/*
 * Edit form for a staff member, holding an optional supervisor, a job position form that the
 * constructor creates empty, and the linked account.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;

namespace galneTra.Platform.ViewModels.Hr.Staffs.Forms;

public record UpdateStaffForm : Standard.Models.Model, IHaveAccountModel
{
    public UpdateStaffForm()
    {
        JobPosition = new UpdateJobPositionForm();
    }

    public Id? SupervisorId
    {
        // Supervisor and account are kept in the base model's storage under their property names,
        // and they read back as null when never set.
        get => Get<Id?>(nameof(SupervisorId), null);
        set => Set(value, nameof(SupervisorId));
    }

    public UpdateJobPositionForm JobPosition { get; set; }

    public UpdateAccountForm Account
    {
        get => Get(nameof(Account), (UpdateAccountForm)null)!;
        set => Set(value, nameof(Account));
    }
}
