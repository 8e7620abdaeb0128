/*
 * Chat message entity with an owner, a chat, text, an inline image and an optional file
 * attachment.
 */
using galneTra.Platform.Models.Foundation;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Social;

/// <summary>
/// NotMapped keeps the class out of the EF model, so it has no table.
/// </summary>
[NotMapped]
public class Message : RootEntity<Message>, IHaveOwner
{

    public long OwnerId { get; set; }

    public long ChatId { get; set; }

    public long? AttachmentId { get; set; }

    public string Text { get; set; }

    public byte[] Image { get; set; }

    #region Navigation Properties

    public virtual Chat Chat { get; set; }

    public virtual FileEntry Attachment { get; set; }

    #endregion

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<Message> builder)
    {
        // Optional one-to-one link to a file, with no inverse navigation.
        builder.HasOne(e => e.Attachment).WithOne().IsRequired(false);
    }

}
