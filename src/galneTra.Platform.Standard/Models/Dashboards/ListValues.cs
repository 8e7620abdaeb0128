/*
 * Fixes the element type to NamedValues, so each entry holds a named set of ints.
 */
namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record ListValues : ListValue<NamedValues>;
}
