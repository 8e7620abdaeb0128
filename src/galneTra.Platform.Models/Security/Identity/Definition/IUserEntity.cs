/*
 * Adds a typed Account navigation, limited to Account or a subtype, on top of IHaveAccount.
 */
using galneTra.Platform.Models.Security.Identity;

namespace galneTra.Platform.Models.Security.Identity.Definition;

public interface IUserEntity<T> : IHaveAccount where T : Account
{
    T Account { get; set; }
}
