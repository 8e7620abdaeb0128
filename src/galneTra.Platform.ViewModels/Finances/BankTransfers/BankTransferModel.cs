/*
 * Read model of a transfer between two bank accounts: it keeps the form's ids and adds the
 * accounts themselves, the operation, the amount, the creator and the payments.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Shared.Operations;

namespace galneTra.Platform.ViewModels.Finances.BankTransfers;

public record BankTransferModel : CreateBankTransferForm, IHaveAmount<MoneyModel>
{
    public virtual BankAccountModel? Source { get; set; }
    public virtual BankAccountModel? Target { get; set; }
    public virtual OperationModel? Operation { get; set; }

    public MoneyModel? Amount { get; set; }

    public AccountModel? CreatedBy { get; set; }

    /// <summary>
    /// AutoMapper's attribute mapping skips this member, so it starts as an empty set; it also
    /// hides the inherited set of item ids.
    /// </summary>
    [AutoMapper.Configuration.Annotations.Ignore]
    public ICollection<PaymentModel> Items { get; set; } = new HashSet<PaymentModel>();
}
