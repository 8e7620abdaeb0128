using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Finance;

/// <summary>
/// Bank account create form
/// </summary>
public record BankAccountCreateForm : BankAccountUpdateForm
{
	/// <summary>
	/// Organization Unique Identifier
	/// </summary>
	public Id OrganizationId { get; set; }

	/// <summary>
	/// Country of the account (a Country value)
	/// </summary>
	public int CountryId { get; set; }

	/// <summary>
	/// Commencement balance
	/// </summary>
	public decimal InitialAmount { get; set; }

	/// <summary>
	/// Remark
	/// </summary>
	public string? Remark { get; set; }
}
