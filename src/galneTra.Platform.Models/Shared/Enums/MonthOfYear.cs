/*
 * Default is 0, so January is 1 through December 12, matching calendar month numbers.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum MonthOfYear
    {
        Default,
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
