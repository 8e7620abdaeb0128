/*
 * Entity that holds a permission on a file or directory for a set of identity groups, optionally
 * tied to a school.
 */
using System.Linq.Expressions;
using galneTra.Platform.Models.FileSystems;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Platform.Models.Sharing;

public class FileShare : RootEntity<FileShare>, IHaveIdentityGroups
{

    public long? SchoolId { get; set; }

    public long? FileId { get; set; }

    public long? Directory { get; set; }

    public EntityAction Permission { get; set; }

    #region Navigation Properties

    /// <summary>
    /// The collection expression starts this as an empty List, so it is not null on a new instance.
    /// </summary>
    public virtual ICollection<IdentityGroup> IdentityGroups { get; set; }
        = [] ;

    public virtual FileEntry File { get; set; }

    #endregion

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<FileShare> builder)
    {
        // Many shares can point at one file, and the link is optional.
        builder.HasOne(e => e.File).WithMany().IsRequired(false);
    }
}
