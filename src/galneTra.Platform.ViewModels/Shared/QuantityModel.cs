/*
 * Holds an int quantity with an optional MetricUnit, and display text that is stored separately
 * rather than derived from Value.
 */
using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.Platform.ViewModels.Shared;

public record QuantityModel : Standard.Models.Model
{
	public int          Value { get; set; }
	public MetricUnit? Unit  { get; set; }

	public string FormattedValue { get; set; }
}
