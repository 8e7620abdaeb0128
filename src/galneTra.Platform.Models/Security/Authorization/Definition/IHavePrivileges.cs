/*
 * Gives a record a settable collection of the Privilege entries it holds.
 */

namespace galneTra.Platform.Models.Security.Authorization.Definition;

public interface IHavePrivileges
{
    ICollection<Privilege> Privileges { get; set; }
}
