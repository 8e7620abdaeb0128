using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;
using galneTra.Platform.ViewModels.Geo.Zones.Polygons;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Geo.Zones;

/// <summary>
/// Zone Model
/// </summary>
public record ZoneModel : ZoneCreateForm
{
	/// <summary>
	/// Selected
	/// </summary>
	public bool? IsSelected { get; set; }

	/// <summary>
	/// Expanded
	/// </summary>
	public bool? IsExpanded { get; set; }

	/// <summary>
	/// Has Zones
	/// </summary>
	public bool HasZones { get; set; }

	/// <summary>
	/// Polygon
	/// </summary>
	public PolygonModel? Polygon { get; set; }

	/// <summary>
	/// Location coordinate
	/// </summary>
	public CoordinateModel? Coordinate { get; set; }

	/// <summary>
	/// Sub zones
	/// </summary>
	public ObservableCollection<ZoneModel>? Zones { get; set; }
}
