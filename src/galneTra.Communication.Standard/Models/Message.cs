/*
 * Maps a chat message with an owning account, optional text and file, and a self-referencing reply
 * tree. Its configuration makes the file an optional one-to-one link, keeps account deletion from
 * cascading, and ties replies through ParentMessageId.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Communication.Standard.Models;

public class Message : RootEntity<Message>, IHaveOwner
{
    public virtual Chat Chat { get; set; }
    public long ChatId { get; set; }
    public long OwnerId { get; set; }
    public virtual Account Owner { get; set; }
    public long? ParentMessageId { get; set; }
    public long? FileId { get; set; }
    public string Text { get; set; }
    public virtual FileEntry File { get; set; }
    /// <summary>
    /// Left uninitialised, unlike Chat.Messages, so it is null on a message built with new until it
    /// is assigned.
    /// </summary>
    public virtual ObservableHashSet<Message> Replies { get; set; }
    public override void Configure(EntityTypeBuilder<Message> builder)
    {
        builder
            .HasOne(e => e.File)
            .WithOne()
            .IsRequired(false);
        // Because OwnerId is required and the delete action is NoAction, an account still
        // referenced by messages cannot simply be deleted.
        builder
            .HasOne(e => e.Owner)
            .WithMany()
            .OnDelete(DeleteBehavior.NoAction);
        builder
            .HasMany(e => e.Replies)
            .WithOne()
            .HasForeignKey(e => e.ParentMessageId)
            .IsRequired(false);
    }
}
