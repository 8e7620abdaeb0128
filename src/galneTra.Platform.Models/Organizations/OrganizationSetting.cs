using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Organizations;

/// <summary>
/// Represents the settings for an organization, including culture preferences and document header.
/// </summary>
public class OrganizationSetting : RootEntity<OrganizationSetting>
{
    /// <summary>
    /// Gets or sets the unique identifier for the culture preference associated with this instance.
    /// </summary>
    public long? CultureId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the associated document header, if any.
    /// </summary>
    public long? DocumentHeaderId { get; set; }
    /// <summary>
    /// Gets or sets the culture preference settings for the current instance.
    /// </summary>
    public virtual CulturePreference? Culture { get; set; }

    /// <summary>
    /// Gets or sets the header information associated with the document.
    /// </summary>
    public virtual DocumentHeader? DocumentHeader { get; set; }
    /// <summary>
    /// Configures the relationships and navigation loading of the organization settings entity.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type. Cannot be null.</param>
    public override void Configure(EntityTypeBuilder<OrganizationSetting> builder)
    {
        // One-to-one with the key on the settings row, so a culture preference can back at most
        // one settings record; a null key means no culture preference is set.
        builder.HasOne(e => e.Culture)
            .WithOne()
            .HasForeignKey<OrganizationSetting>(e => e.CultureId)
            .IsRequired(false);

        // One-to-one with the key on the settings row, so each document header belongs to at most
        // one settings record and headers are not shared between organizations.
        builder.HasOne(e => e.DocumentHeader)
            .WithOne()
            .HasForeignKey<OrganizationSetting>(e => e.DocumentHeaderId)
            .IsRequired(false);

        // Navigation property configuration
        builder.Navigation(e => e.Culture).AutoInclude();
        // With these auto-includes, loading an organization pulls its setting, culture and
        // document header in one query.
        builder.Navigation(e => e.DocumentHeader).AutoInclude();
    }
}

/// <summary>
/// Represents header information for a document.
/// </summary>
public class DocumentHeader : RootEntity<DocumentHeader>
{
    /// <summary>
    /// Gets or sets the first line of text displayed on the left side of the line.
    /// </summary>
    public string? LeftLine1 { get; set; }
    /// <summary>
    /// Gets or sets the second line of text displayed on the left side of the line.
    /// </summary>
    public string? LeftLine2 { get; set; }
    /// <summary>
    /// Lines three and four on the left have no summary but follow the same layout as lines one and
    /// two.
    /// </summary>
    public string? LeftLine3 { get; set; }
    public string? LeftLine4 { get; set; }

    /// <summary>
    /// Gets or sets the first line of text displayed on the right side of the line.
    /// </summary>
    public string? RightLine1 { get; set; }
    /// <summary>
    /// Gets or sets the second line of text displayed on the right side of the line.
    /// </summary>
    public string? RightLine2 { get; set; }

    /// <summary>
    /// Gets or sets the third line of text displayed on the right side of the line.
    /// </summary>
    public string? RightLine3 { get; set; }

    /// <summary>
    /// Gets or sets the content for the fourth line of the right-hand side.
    /// </summary>
    public string? RightLine4 { get; set; }
}
