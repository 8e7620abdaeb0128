using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Represents the external bank account where payments are deposited.
/// </summary>
public class BankDepositDetails : IHaveName, IHaveNumber, IHaveDescription
{
 /// <summary>
 /// Full legal name of the account holder as registered with the bank.
 /// </summary>
 public string Name { set; get; }

	/// <summary>
	/// The bank account number to deposit funds into.
	/// </summary>
	public string Number { set; get; }

	/// <summary>
	/// Name of the banking institution (e.g., "First National Bank").
	/// </summary>
	public string Description { set; get; }
}
