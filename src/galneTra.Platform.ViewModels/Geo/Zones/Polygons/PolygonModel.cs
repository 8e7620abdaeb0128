using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;
using galneTra.Platform.ViewModels.Shared;

namespace galneTra.Platform.ViewModels.Geo.Zones.Polygons;

/// <summary>
/// Polygon model
/// </summary>
public record PolygonModel : PolygonCreateForm
{
	/// <summary>
	/// Image Id
	/// </summary>
	public Id? ImageId { get => Get<Id?>(); set => Set(value); }

	/// <summary>
	/// Coordinates
	/// </summary>
	public new ObservableCollection<CoordinateModel>? Coordinates { get => Get<ObservableCollection<CoordinateModel>>(); set => Set(value); }

	/// <summary>
	/// Area size
	/// </summary>
	public AreaSizeModel? Size { get; set; }
}
