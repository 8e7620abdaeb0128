/*
 * Requires an id and an Approval navigation, as Staff and Education provide.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Models.Entities;
namespace galneTra.Platform.Models.Security.Authorization.Definition;

public interface IApprovable : IHaveId
{
    Approval Approval { get; set; }
}
