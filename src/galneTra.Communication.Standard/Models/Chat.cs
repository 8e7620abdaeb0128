/*
 * Maps a named, described chat entity tied to a membership and owning a set of messages. Its
 * configuration makes the chat the one side of a one-to-many link, reached from each message
 * through Message.Chat.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Communication.Standard.Models;

public class Chat : RootEntity<Chat>, IHaveMembership, IHaveName, IHaveDescription
{
    /// <summary>
    /// Starts as an empty set, so a new chat can take messages without a null check.
    /// </summary>
    public virtual ObservableHashSet<Message> Messages { get; set; } = [];
    public long MembershipId { get; set; }
    public virtual Membership Membership { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }

    public override void Configure(EntityTypeBuilder<Chat> builder)
    {
        builder
            .HasMany(e => e.Messages)
            .WithOne(e => e.Chat);
    }
}
