/*
 * True when value shares any bit with flag; multi-bit flags need not fully match.
 */
namespace galneTra.Platform.Standard.Models.Shared.Enums;

public static class FulfillmentHandlerExtensions
{
    public static bool HasFlagFast(this FulfillmentHandler value, FulfillmentHandler flag) =>
        (value & flag) != 0;
}
