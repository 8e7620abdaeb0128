namespace galneTra.Platform.ViewModels.Geo.Zones.Coordinates;

/// <summary>
/// Coordinate model
/// </summary>
public record CoordinateModel : CoordinateCreateForm;
