/*
 * Picks a pronoun for an account: any nonzero Gender gives Lang.she, and zero gives Lang.he.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.ViewModels.Security.Accounts;

namespace galneTra.Platform.ViewModels;

public static partial class Extensions
{
	public static string HeOrShe(this AccountModel account) { return account.Gender != 0 ? Lang.she : Lang.he; }
}
