/*
 * A financial year of the books. A new bank account is stamped with the year marked current
 * (BankAccountController.Add); an account book opened for it carries the same year.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Finance.Settings;

public class FinancialYear : RootEntity<FinancialYear>
{
    /// <summary>
    /// True for the year new bank accounts are stamped with.
    /// </summary>
    public bool IsCurrent { get; set; }
}
