/*
 * Each approval state is an enum member whose label is looked up from the Lang resources by the
 * key named in its Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents the approval status of an entity.
/// </summary>
public enum ApprovalStatus
{
    [Display( Name = nameof( Lang.Pending ), ResourceType = typeof( Lang ) )]
    Pending = 0,

    /// <summary>
    /// The explicit numbers, from 0 to 5, stay the same even if the members are reordered.
    /// </summary>
    [Display( Name = nameof( Lang.LeftApproved ), ResourceType = typeof( Lang ) )]
    LeftApproved = 1,

    [Display( Name = nameof( Lang.RightApproved ), ResourceType = typeof( Lang ) )]
    RightApproved = 2,

    [Display( Name = nameof( Lang.Approved ), ResourceType = typeof( Lang ) )]
    Approved = 3,

    [Display( Name = nameof( Lang.Rejected ), ResourceType = typeof( Lang ) )]
    Rejected = 4,

    [Display( Name = nameof( Lang.Suspended ), ResourceType = typeof( Lang ) )]
    Suspended = 5
}
