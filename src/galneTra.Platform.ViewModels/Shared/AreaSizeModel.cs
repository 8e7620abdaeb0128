/*
 * Holds an area size as a long Value with an optional MetricUnit, and display text that is stored
 * separately rather than derived from Value.
 */
using galneTra.Platform.Standard.Models.Shared;

namespace galneTra.Platform.ViewModels.Shared;

public record AreaSizeModel : Standard.Models.Model
{
	public long          Value { get; set; }
	public MetricUnit? Unit  { get; set; }

	public string FormattedValue { get; set; }
}
