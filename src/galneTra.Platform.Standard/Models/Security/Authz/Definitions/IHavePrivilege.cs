/*
 * Lets a type carry a privilege id, either as a long or as a caller-chosen id type.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Standard.Models.Security.Authz.Definitions
{
    public interface IHavePrivilege
    {
        long PrivilegeId { get; set; }
    }

    public interface IHavePrivilege<TId>
    {
        TId PrivilegeId { get; set; }
    }
}
