namespace galneTra.Platform.ViewModels.Geo.Zones.Coordinates;

/// <summary>
/// Coordinate create form
/// </summary>
public record CoordinateCreateForm : CoordinateUpdateForm
{
	/// <summary>
	/// Polygon unique identifier
	/// </summary>
	public long? PolygonId { get; set; }
}
