/*
 * Extends the staff update form with creation data: account, organization and team identifiers,
 * plus create-form versions of the job position and account.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;

namespace galneTra.Platform.ViewModels.Hr.Staffs;

public record StaffCreateForm
    : StaffUpdateForm, IHaveCreateAccount, IHaveAccountModel<AccountCreateForm>
{
    public Id AccountId { get; set; }
    public Id OrganizationId { get; set; }
    /// <summary>
    /// Hides the inherited property, so code typed as StaffUpdateForm reads a different JobPosition
    /// object.
    /// </summary>
    public new JobPositionCreateForm JobPosition { get; set; } = new();

    public new AccountCreateForm? Account
    {
        get => Get<AccountCreateForm?>();
        set => Set(value);
    }

    public ObservableCollection<Id> Teams { get; set; } = [];

}
