namespace galneTra.Platform.ViewModels.Finance;

/// <summary>
/// Bank account model
/// </summary>
public record BankAccountModel : BankAccountCreateForm
{
	/// <summary>
	/// State
	/// </summary>
	public string? State { get; set; }
}
