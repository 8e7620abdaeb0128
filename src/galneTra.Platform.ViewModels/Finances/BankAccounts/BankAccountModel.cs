/*
 * Bank account view: the creation form's fields plus the referenced staff record, which may be
 * null.
 */
using galneTra.Platform.ViewModels.Finances.BankAccounts.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;

namespace galneTra.Platform.ViewModels.Finances.BankAccounts;

public record BankAccountModel : CreateBankAccountForm
{
    public StaffModel? Staff { get; set; }
}
