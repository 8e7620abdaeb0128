/*
 * Immutable positional record carrying a code, identity provider, state value and return path.
 */
namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

public record AuthModel(string Code, IdentityProvider Provider, string State, string ReturnPath);
