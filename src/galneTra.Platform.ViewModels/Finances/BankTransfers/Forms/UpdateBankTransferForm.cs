/*
 * Form for updating a transfer; it adds no fields to the base Model.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Finances.BankTransfers.Forms;

public record UpdateBankTransferForm : Model;
