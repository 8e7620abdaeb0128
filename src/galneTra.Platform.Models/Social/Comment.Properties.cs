/*
 * Holds one comment that an account writes on a post. Each comment links to a single post through
 * PostId and to its author through AccountId. Configure adds no rules, so these links rest on the
 * attributes and on EF Core conventions.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.Platform.Models.Social;

public partial class Comment : RootEntity<Comment>, IUserEntity<Account>
{
    public long AccountId { get; set; }
    public long PostId { get; set; }
    public string? Body { get; set; }

    /// <summary>
    /// The attribute names PostId as the key column for Post, so EF Core uses it and does not add a
    /// shadow key.
    /// </summary>
    [ForeignKey(nameof(PostId))]
    public virtual Post? Post { get; set; }

    public virtual Account? Account { get; set; }

}
