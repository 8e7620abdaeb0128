/*
 * Represents a like that belongs to an account and is kept as a root entity.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.Platform.Models.Social;

/// <summary>
/// There is no Configure override here; the link to a post is mapped from the post side, through an
/// optional PostId.
/// </summary>
public partial class Like : RootEntity<Like>, IHaveAccount
{
}
