/*
 * Creation form for a staff member, adding account and school ids and replacing the job position
 * and account with their create-form types.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Platform.ViewModels.Hr.Staffs.Forms;

public record CreateStaffForm : UpdateStaffForm
{
    public CreateStaffForm()
    {
        JobPosition = new CreateJobPositionForm();
    }

    public Id AccountId { get; set; }

    public Id SchoolId { get; set; }

    /// <summary>
    /// Hides the base member, so code holding an UpdateStaffForm reference still reaches the
    /// inherited update form set by the base constructor.
    /// </summary>
    public new CreateJobPositionForm JobPosition { get; set; }

    public new CreateAccountForm Account
    {
        get => Get(nameof(Account), (CreateAccountForm)null)!;
        set => Set(value, nameof(Account));
    }
}
