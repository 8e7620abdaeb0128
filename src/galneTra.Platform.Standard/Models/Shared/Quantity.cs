/*
 * Holds an integer amount with an optional metric unit.
 */
namespace galneTra.Platform.Standard.Models.Shared;

public class Quantity
{
    public int Value { get; set; }
    public MetricUnit? Unit { get; set; }
}
