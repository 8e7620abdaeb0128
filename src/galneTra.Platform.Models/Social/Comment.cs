/*
 * Defines a social comment entity that belongs to an account and is stored through the shared
 * root-entity base.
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

public partial class Comment : RootEntity<Comment>, IHaveAccount
{
    /// <summary>
    /// Left empty, so this class adds no relations, keys or delete rules of its own to the model.
    /// </summary>
    public override void Configure(EntityTypeBuilder<Comment> builder)
    {
        
    }
}
