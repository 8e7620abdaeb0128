/*
 * Entity for one conversation entry. It holds a message id, a recipient given by id or e-mail,
 * text content, a message type, a read flag, and both a single attachment and an attachment
 * collection.
 */
using galneTra.Platform.Models.Social.Enums;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Platform.Models.Social;

/// <summary>
/// Represents the discussion of a Chat
/// </summary>
public class Conversation : RootEntity<Conversation>
{

    /// <summary>
    /// The chat message
    /// </summary>
    public long MessageId { get; set; }

    /// <summary>
    /// The student, staff, user, session, band id.
    /// </summary>
    public long? RecipientId { get; set; }

    public string RecipientEmail { get; set; }

    /// <summary>
    /// A string, not a link to the Discipline entity.
    /// </summary>
    public string Discipline { get; set; }

    /// <summary>
    /// The message content
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    /// The file
    /// </summary>
    public long? AttachmentId { get; set; }

    /// <summary>
    /// The message way
    /// </summary>
    public MessageType MessageType { get; set; }

    /// <summary>
    /// If the recipient has read or
    /// </summary>
    public bool IsRead { get; set; }

    #region Navigation Properties

    public virtual ICollection<FileEntry> Attachments { get; set; }
        = new HashSet<FileEntry>();

    /// <summary>
    /// A single file reference, separate from the Attachments collection above.
    /// </summary>
    public virtual FileEntry Attachment { get; set; }

    #endregion

    #region Configuration

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<Conversation> builder)
    {
        // Attachments is one-to-many, with no inverse navigation and an optional shadow key on the
        // file rows. NoAction means deleting a conversation does not cascade, and the database
        // refuses the delete while file rows still point at it.
        builder.HasMany(e => e.Attachments).WithOne().OnDelete(DeleteBehavior.NoAction).IsRequired(false);
    }

    #endregion

}
