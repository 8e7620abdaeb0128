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
}
