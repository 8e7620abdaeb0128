/*
 * A social feed post written by an account. It has a text body, an optional discipline and an
 * optional attached file. Comments and likes point back to it through their PostId. Configure
 * pairs the likes with Like.Post and makes the attached document an optional one-to-one link.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Platform.Models.Social;

public partial class Post : RootEntity<Post>, IUserEntity<Account>
{
    public long AccountId { get; set; }
    public long? DocumentId { get; set; }
    public string? Discipline { get; set; }
    public string? Body { get; set; }

    public virtual FileEntry? Document { get; set; }
    public virtual Account? Account { get; set; }
    public virtual ICollection<Comment> Comments { get; set; } = new HashSet<Comment>();
    public virtual ICollection<Like> Likes { get; set; } = new HashSet<Like>();

}
