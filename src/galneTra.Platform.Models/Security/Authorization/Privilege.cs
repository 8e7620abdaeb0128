/*
 * An audited access right that grants read and/or write on one kind of entity. It can be tied to a
 * staff member, an identity group or a specific entity id, and it can carry an expiry time.
 */
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Models.Security.Identity;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Hr.Definition;
#nullable enable
namespace galneTra.Platform.Models.Security.Authorization;

[Auditable]
public class Privilege : RootEntity<Privilege>, IHaveName, IHaveNumber, IHaveDescription, IPermission, IHaveStaff<long?>, IHaveIdentityGroup, IExpiresOn
{
    /// <summary>
    /// Both the staff key and the group key are optional, so a privilege may target either one,
    /// both or neither.
    /// </summary>
    public long? StaffId { get; set; }
    /// <summary>
    /// Optional id of a single record of the chosen entity kind.
    /// </summary>
    public long? EntityId { get; set; }

    public long? IdentityGroupId { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Number { get; set; }


    /// <summary>
    /// The read and write flags below apply to this entity kind.
    /// </summary>
    public EntityKind Entity { get; set; }
    public bool CanRead { get; set; }
    public bool CanWrite { get; set; }

    /// <summary>
    /// Nullable, with an offset, so the expiry instant is unambiguous across time zones.
    /// </summary>
    public DateTimeOffset? ExpiresOn { get; set; }

    public virtual IdentityGroup? IdentityGroup { get; set; }
}
