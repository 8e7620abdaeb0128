/*
 * Input for creating a transfer: source and target account ids and a duplicate-free set of item
 * ids.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;

public record CreateBankTransferForm : UpdateBankTransferForm
{
    public Id SourceId { get; set; }
    public Id TargetId { get; set; }
    public virtual HashSet<Id> Items { get; set; } = new();
}
