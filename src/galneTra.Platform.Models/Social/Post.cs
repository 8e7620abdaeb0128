/*
 * Maps a social post owned by an account. A post can have many likes and one optional document,
 * and the delete rules keep the database from cascading removals across them.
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

public partial class Post : RootEntity<Post>, IHaveAccount
{
    public override void Configure(EntityTypeBuilder<Post> builder)
    {
        // PostId is not nullable, though the link is marked optional, and deleting a post makes the
        // database take no cascading action on its likes.
        builder.HasMany(e => e.Likes).WithOne(e => e.Post).HasForeignKey(e => e.PostId).OnDelete(DeleteBehavior.NoAction).IsRequired(false);
        
        // This one-to-one has no back-navigation, and Restrict stops a delete on one side from
        // removing the other.
        builder.HasOne(e => e.Document).WithOne().IsRequired(false).OnDelete(DeleteBehavior.Restrict);
    }
}
