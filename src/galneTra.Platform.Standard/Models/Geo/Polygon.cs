/*
 * Entity for an area made of a set of coordinates, with an optional image file. Configure maps
 * both relations so that deleting the file or the polygon clears the link instead of removing the
 * related rows.
 */
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Standard.Models.Geo;

public class Polygon : RootEntity<Polygon>
{
    public virtual ObservableHashSet<Coordinate> Coordinates { get; set; } = [];
    
    public long? ImageId { get; set; }
    public virtual FileEntry? Image { get; set; }

    public override void Configure(EntityTypeBuilder<Polygon> builder)
    {
        builder.HasOne(e => e.Image)
            .WithMany()
            .IsRequired(false)
            .OnDelete(DeleteBehavior.SetNull);

        // WithOne has no navigation, so the key back to the polygon lives only on Coordinate as a
        // shadow property.
        builder.HasMany(e => e.Coordinates)
            .WithOne()
            .IsRequired(false)
            .OnDelete(DeleteBehavior.SetNull);
    }
}
