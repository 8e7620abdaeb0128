using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Geo;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Platform.Models.Geo.Zones;

/// <summary>
/// Represents a geographical zone with city and its administrative division information.
/// </summary>
[Auditable]
[Display(
    Name = "Zone",
	ResourceType = typeof(Lang),
	Description = "A_zone_is_a_geographical_area_with_a_specific_name_and_administrative_division")]
public class Zone : RootEntity<Zone>,
					IHaveName,
					IHaveDescription,
					IHaveOrganization, IHaveOrganization<long>
{
    /// <summary>
    /// Sets the zone's links to its organization, coordinate, flag, polygon and child zones.
    /// Restrict stops any of those rows being deleted while a zone references them.
    /// </summary>
    public override void Configure(EntityTypeBuilder<Zone> builder)
    {
        // Every zone belongs to one organization, and that organization cannot be deleted while it
        // still has zones.
        builder.HasOne<Organizations.Organization>()
               .WithMany()
               .HasForeignKey(e => e.OrganizationId)
               .OnDelete(DeleteBehavior.Restrict)
               .IsRequired();

        // Coordinate is optional and linked one-to-one through CoordinateId on Zone.
        builder.HasOne(e => e.Coordinate)
			   .WithOne()
			   .HasForeignKey<Zone>(e => e.CoordinateId)
			   .OnDelete(DeleteBehavior.Restrict)
			   .IsRequired(false);
			    
        // Flag is an optional file linked through FlagId on Zone.
        builder.HasOne(e => e.Flag)
               .WithOne()
               .HasForeignKey<Zone>(e => e.FlagId)
               .OnDelete(DeleteBehavior.Restrict)
			   .IsRequired(false);

        // Polygon has no navigation property, so it is reachable only through PolygonId.
        builder.HasOne<Polygon>()
               .WithOne()
               .HasForeignKey<Zone>(e => e.PolygonId)
               .OnDelete(DeleteBehavior.Restrict)
               .IsRequired(false);

        // Child zones point to their parent through ZoneId. A null ZoneId marks a top-level zone.
        builder.HasMany(e => e.Zones)
               .WithOne()
               .HasForeignKey(e => e.ZoneId)
               .OnDelete(DeleteBehavior.Restrict)
               .IsRequired(false);

		// Among non-deleted zones, the combination of organization, parent, coordinate, name and
		// division must be unique.
		builder.HasIndex(e => new { e.OrganizationId, e.ZoneId, e.CoordinateId, e.Name, e.AdministrativeDivision })
				   .WhenNotDeleted()
				   .IsUnique();
    }

    /// <summary>
	/// The organization unique identifier associated with this model
	/// </summary>
	public long OrganizationId { get; set; }

	/// <summary>
	/// The administrative division name to which the zone belongs.
	/// </summary>
	public string? Name { get; set; }

	/// <summary>
	/// The description of the zone.
	/// </summary>
	public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the administrative division of the zone.
    /// </summary>
    public string? AdministrativeDivision { get; set; }

    /// <summary>
    /// Gets or sets the administrative level of the zone.
    /// </summary>
    public AdministrativeLevel Level { get; set; }

    /// <summary>
    /// Who may see the zone besides the organization's readers.
    /// </summary>
    public Policy PolicyFlags { get; set; }

    /// <summary>
    /// Gets or sets the geographical polygon associated with this object.
    /// This property represents a virtual polygon that can be used for spatial analysis, mapping, or geographic calculations.
    /// </summary>
    public long? PolygonId { get; set; }
    
    /// <summary>
    /// Parent zone identifier; null for a top-level zone.
    /// </summary>
    public long? ZoneId { get; set; }
    
    /// <summary>
    /// Optional identifier of the zone's point coordinate.
    /// </summary>
    public long? CoordinateId { get; set; }
    
    /// <summary>
    /// Optional identifier of the file used as the zone's flag.
    /// </summary>
    public long? FlagId { get; set; }
    
    /// <summary>
    /// Child zones whose ZoneId is this zone's Id.
    /// </summary>
    public virtual ObservableHashSet<Zone> Zones { get; set; } = [];

    /// <summary>
    /// Gets or sets the geographical coordinate associated with this object.
    /// This property represents a virtual point on a map with latitude and longitude values.
    /// </summary>
    public virtual Coordinate? Coordinate { get; set; }
    
    /// <summary>
    /// Gets or sets the geographical flag associated with this zone.
    /// This property represents a virtual file that can be used as a flag for the zone.
    /// </summary>
    public virtual FileEntry? Flag { get; set; }
}
