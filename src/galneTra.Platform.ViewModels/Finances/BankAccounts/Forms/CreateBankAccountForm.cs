/*
 * Creating an account takes exactly the update form's fields and adds none.
 */
namespace galneTra.Platform.ViewModels.Finances.BankAccounts.Forms;

public record CreateBankAccountForm : UpdateBankAccountForm;
