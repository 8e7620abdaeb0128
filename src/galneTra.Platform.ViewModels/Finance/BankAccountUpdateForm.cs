using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Finance;

/// <summary>
/// Update bank account form
/// </summary>
public record BankAccountUpdateForm : Standard.Models.Model, IHaveName
{
	/// <summary>
	/// Name
	/// </summary>
	public string? Name { get => Get<string?>(); set => Set(value); }

	/// <summary>
	/// Bank name
	/// </summary>
	public string? BankName { get => Get<string?>(); set => Set(value); }

	/// <summary>
	/// Account number
	/// </summary>
	public string? AccountNumber { get => Get<string?>(); set => Set(value); }
}
