/*
 * Editable bank account fields: the owning staff id, an optional name and description, and whether
 * it is a settlement account.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Finances.BankAccounts.Forms;

public record UpdateBankAccountForm : Model, IHaveName, IHaveDescription
{
    public Id StaffId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public bool IsSettlement { get; set; }
}
