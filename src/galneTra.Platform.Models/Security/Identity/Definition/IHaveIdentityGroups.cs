/*
 * Gives a record a settable collection of IdentityGroup entries, the many-valued counterpart of
 * the single optional link in IHaveIdentityGroup.
 */
using galneTra.Platform.Models.Security.Authorization.Enums;

namespace galneTra.Platform.Models.Security.Identity.Definition;
public interface IHaveIdentityGroups
{
    ICollection<IdentityGroup> IdentityGroups { get; set; }
}
