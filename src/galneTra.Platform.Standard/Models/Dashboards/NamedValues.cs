/*
 * Fixes the value type to int, so each set holds plain integers.
 */
namespace galneTra.Platform.Standard.Models.Dashboards
{
    public record NamedValues : NamedValues<int>
    {
    }
}
