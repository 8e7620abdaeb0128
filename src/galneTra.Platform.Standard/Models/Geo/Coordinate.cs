/*
 * Entity for a named geographic point with latitude, longitude and optional altitude and
 * precision, which can link to the coordinate before it to form a chain.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.Standard.Models.Geo;

public class Coordinate : RootEntity<Coordinate>, IHaveName
{
    public long? PreviousId { get; set; } = null;
    
    public String? Name { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }

    /// <summary>
    /// Hidden from the generated Swagger schema, as is Precision below.
    /// </summary>
    [SwaggerIgnore]
    public double? Altitude { get; set; } = null;
    
    [SwaggerIgnore]
    public double? Precision { get; set; } = null;

    public override void Configure(EntityTypeBuilder<Coordinate> builder)
    {
        // Optional one-to-one self-reference through PreviousId with no navigation properties, so
        // a coordinate can be the predecessor of at most one other.
        builder.HasOne<Coordinate>().WithOne().HasForeignKey<Coordinate>(e => e.PreviousId).IsRequired(false);
    }
}
