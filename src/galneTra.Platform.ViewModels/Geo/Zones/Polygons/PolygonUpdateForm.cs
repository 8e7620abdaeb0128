using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Geo.Zones.Polygons;

/// <summary>
/// Update polygon form
/// </summary>
public record PolygonUpdateForm : Standard.Models.Model
{
	/// <summary>
	/// Coordinates
	/// </summary>
	public ObservableCollection<CoordinateModel>? Coordinates { get => Get<ObservableCollection<CoordinateModel>>(); set => Set(value); }
}
