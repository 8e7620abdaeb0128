using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Portal.ViewModels.Definitions;

/// <summary>
/// The span of one interval: the inverse of ToTimeInterval (075 EnumExtensions), so a pricing's
/// TimeSpan reads back as the same interval.
/// </summary>
public static class TimeIntervalExtensions
{
    public static TimeSpan AsTimeSpan(this TimeInterval interval) => interval switch
    {
        TimeInterval.Secondly => TimeSpan.FromSeconds(1),
        TimeInterval.Minutely => TimeSpan.FromMinutes(1),
        TimeInterval.Hourly => TimeSpan.FromHours(1),
        TimeInterval.Daily => TimeSpan.FromDays(1),
        TimeInterval.Weekly => TimeSpan.FromDays(7),
        TimeInterval.BiWeekly => TimeSpan.FromDays(14),
        TimeInterval.Monthly => TimeSpan.FromDays(30),
        TimeInterval.Quarterly => TimeSpan.FromDays(90),
        TimeInterval.HalfYearly => TimeSpan.FromDays(180),
        TimeInterval.Yearly => TimeSpan.FromDays(365),
        TimeInterval.TwoYearly => TimeSpan.FromDays(730),
        TimeInterval.ThreeYearly => TimeSpan.FromDays(1095),
        TimeInterval.FiveYearly => TimeSpan.FromDays(1825),
        _ => TimeSpan.Zero
    };
}
