/*
 * Optionally links a record to one IdentityGroup; a null key means no group.
 */
namespace galneTra.Platform.Models.Security.Identity.Definition;
public interface IHaveIdentityGroup
{
    long? IdentityGroupId { get; set; }
    IdentityGroup IdentityGroup { get; set; }
}
