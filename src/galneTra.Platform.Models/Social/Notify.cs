/*
 * Describes a notification: its cause, title and message, an optional school, and when to notify.
 * It also holds the accounts it targets, the accounts that read it, and its groups. The class is
 * marked NotMapped, so EF Core leaves it out of the database model and none of its values or
 * collections are stored. The Obsolete mark makes the compiler warn wherever the class is used.
 */
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;

namespace galneTra.Platform.Models.Social;

[Obsolete]
[NotMapped]
public class Notify : RootEntity<Notify>
{
    public long NotifyId { get; set; }
    public long? SchoolId { get; set; }
    public NotifyCause Cause { get; set; }
    public string? Title { get; set; }
    public string? Message { get; set; }
    public long PathId { get; set; }
    public DateTimeOffset? DateToNotify { get; set; }

    [ForeignKey(nameof(SchoolId))]
    public virtual School? School { get; set; }
    /// <summary>
    /// Accounts and Readers both hold Account items, so a maintainer has to tell them apart by
    /// name. The HashSet initializers keep each collection non-null on a new instance.
    /// </summary>
    public virtual ICollection<Account> Accounts { get; set; } = new HashSet<Account>();
    public virtual ICollection<Account> Readers { get; set; } = new HashSet<Account>();
    public virtual ICollection<Group> Groups { get; set; } = new HashSet<Group>();
}
