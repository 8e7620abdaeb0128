/*
 * A named staff group that always belongs to a school and may also be tied to a track and a group.
 * It holds a collection of other identity groups, which lets the groups form a tree.
 */
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Standard.Models.Security.Definition;
#nullable enable
namespace galneTra.Platform.Models.Security.Identity;

public class IdentityGroup : RootEntity<IdentityGroup>, IHaveName, IHaveSchool, IHaveSchool<long>, IHaveNumber, IHaveDescription, IMutable, IHaveIdentityGroups
{
    /// <summary>
    /// Not nullable, unlike the track and group keys, so every group needs a school.
    /// </summary>
    public long SchoolId { get; set; }
    public long? TrackId { get; set; }
    public long? GroupId { get; set; }
    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
    public bool IsMutable { get; set; }

    public virtual School? School { get; set; }
    public virtual Track? Track { get; set; }
    public virtual Group? Group { get; set; }
    /// <summary>
    /// The entity type refers to itself here, so each element is another group of this same type.
    /// </summary>
    public virtual ICollection<IdentityGroup>? IdentityGroups { get; set; }

}
