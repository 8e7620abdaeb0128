/*
 * Carries the account that an export runs under, which is given to the constructor.
 */
namespace galneTra.Academics.ViewModels.Reports
{
	using galneTra.Platform.ViewModels.Security.Accounts;

	public record ExportSettings
	{
		public ExportSettings(AccountModel account)
		{
			Account = account;
		}

		public AccountModel Account { get; set; }
	}
}
