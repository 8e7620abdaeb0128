using Swashbuckle.AspNetCore.Annotations;

namespace galneTra.Platform.ViewModels.Geo.Zones.Coordinates;

/// <summary>
/// Coordinate update form
/// </summary>
public record CoordinateUpdateForm : Standard.Models.Model
{
	/// <summary>
	/// Name
	/// </summary>
	[SwaggerIgnore]
	public string? Name { get => Get<string?>(); set => Set(value); }

	/// <summary>
	/// Latitude
	/// </summary>
	public double Latitude { get => Get<double>(); set => Set(value); }

	/// <summary>
	/// Longitude
	/// </summary>
	public double Longitude { get => Get<double>(); set => Set(value); }

	/// <summary>
	/// Altitude
	/// </summary>
	[SwaggerIgnore]
	public double Altitude { get => Get<double>(); set => Set(value); }

	/// <summary>
	/// Precision
	/// </summary>
	[SwaggerIgnore]
	public double Precision { get => Get<double>(); set => Set(value); }
}
