/*
 * Fixes the element type to NamedValue, whose Value is a nullable int.
 */
namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record ListValue : ListValue<NamedValue>;
}
