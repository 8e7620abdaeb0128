/*
 * Records one account's like on one post. It has no Configure of its own, because Post and Account
 * each set up their own side of the Likes relationship.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.Platform.Models.Social;

public partial class Like : RootEntity<Like>, IUserEntity<Account>
{
    public long AccountId { get; set; }
    public long PostId { get; set; }

    /// <summary>
    /// Post.Configure pairs this navigation with Post.Likes, so both ends share one PostId key.
    /// </summary>
    public virtual Post? Post { get; set; }

    public virtual Account? Account { get; set; }
}
