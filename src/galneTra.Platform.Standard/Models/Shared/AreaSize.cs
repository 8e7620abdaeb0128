/*
 * Holds an area as a whole number with an optional metric unit.
 */
namespace galneTra.Platform.Standard.Models.Shared;

public class AreaSize
{
    public long Value { get; set; }
    public MetricUnit? Unit { get; set; }
}
