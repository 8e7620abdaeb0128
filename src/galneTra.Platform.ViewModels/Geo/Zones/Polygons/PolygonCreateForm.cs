using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;

namespace galneTra.Platform.ViewModels.Geo.Zones.Polygons;
using System.Collections.ObjectModel;

/// <summary>
/// Create form for polygon
/// </summary>
public record PolygonCreateForm : PolygonUpdateForm
{
	/// <summary>
	/// Coordinates
	/// </summary>
	public new ObservableCollection<CoordinateModel>? Coordinates { get => Get<ObservableCollection<CoordinateModel>>(); set => Set(value); }
}
