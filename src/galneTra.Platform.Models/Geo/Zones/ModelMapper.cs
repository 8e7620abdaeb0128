using galneTra.Platform.ViewModels.Geo.Zones;
using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;
using galneTra.Platform.ViewModels.Geo.Zones.Polygons;

namespace galneTra.Platform.Models.Geo.Zones;

/// <summary>
/// Custom mapping configurations for the "Zone" class.
/// </summary>
public class ModelMapper : Standard.Models.ModelMap
{
    /// <summary>
    /// Defines the custom mapping configurations for the "Zone" class, its polygons and coordinates.
    /// </summary>
	public ModelMapper()
    {
        // Zone forms map both ways by member name. For ZoneModel, only HasZones is filled from the
        // child collection, and the children themselves are not mapped.
        Map<Zone,
            ZoneCreateForm,
            ZoneUpdateForm>()
        .Map<Zone,
            ZoneModel>(map => map
                .ForMember(e => e.HasZones, e => e.MapFrom(v => v.Zones.Any()))
                .ForMember(e => e.Zones, e => e.Ignore()));
      
		// Polygon mappings use the shared Standard geo type rather than an entity in this
		// namespace.
		Map<Standard.Models.Geo.Polygon,
            PolygonModel,
            PolygonCreateForm,
            PolygonUpdateForm>();
                
		// Coordinate maps to its model and create and update forms by member name.
		Map<Standard.Models.Geo.Coordinate,
            CoordinateModel,
            CoordinateCreateForm,
            CoordinateUpdateForm>();
    }
}
