using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using galneTra.Platform.Standard.Models.Definition.Security;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.Models.Organizations.Campaigns;

/// <summary>
/// Represents a section within an organizational context, serving as a distinct division or grouping.
/// Sections can be used to categorize activities, campaigns, or other entities within an organization.
/// </summary>
[Auditable]
[Display(
    Name = "Section",
	ResourceType = typeof(Lang),
	Description = "A_section_is_a_distinct_part_or_division_of_a_larger_entity__often_used_to_organize_or_categorize_information__activities__or_groups_within_a_specific_context_")]
public class Section : OrganizationEntity<Section>, 
								IDescribable,
								IHaveNumber,
								IHaveName, IHaveDescription
{
	/// <summary>
	/// The section name.
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// The section description.
	/// </summary>
	public string Description { get; set; }

	/// <summary>
	/// The section number.
	/// </summary>
	public string Number { get; set; }

	/// <summary>
	/// Configures the section's relationships and indexes when the entity model is built.
	/// </summary>
	public override void Configure(EntityTypeBuilder<Section> builder)
    {
        // Campaigns point back through SectionId. NoAction means deleting a section that still has
        // campaigns fails in the database rather than cascading.
        builder.HasMany(e => e.Campaigns)
               .WithOne(e => e.Section)
               .HasForeignKey(e => e.SectionId)
               .OnDelete(DeleteBehavior.NoAction);
        
		// Drops the single-column unique index on Name, so the same name can be reused in
		// different organizations.
		builder.Metadata.RemoveIndex(builder.HasIndex(e => e.Name).IsUnique().Metadata.Properties);
		// Names stay unique per organization. Two sections called the same in one organization are
		// rejected on save.
		builder.HasIndex(e => new { e.OrganizationId, e.Name }).IsUnique();
    }
    
    /// <summary>
    /// Gets or sets the collection of campaigns associated with the section.
    /// The Campaigns property represents a one-to-many relationship, where each section can have multiple campaigns,
    /// and each campaign belongs to a specific section based on the `SectionId` foreign key.
    /// </summary>
    public virtual ObservableHashSet<Campaign> Campaigns { get; set; } = [];
}
