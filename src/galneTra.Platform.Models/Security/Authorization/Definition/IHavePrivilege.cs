/*
 * Links a record to one Privilege through both the key and the navigation property.
 */
namespace galneTra.Platform.Models.Security.Authorization.Definition;

public interface IHavePrivilege
{
    long PrivilegeId { get; set; }
    Privilege Privilege { get; set; }
}
