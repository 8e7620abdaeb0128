using galneTra.Academics.Models.Schedules;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

/// <summary>
/// Date-range filters over schedules: a schedule is kept when its recurrence window (RRule.StartOn to
/// RRule.EndsOn, either end open) overlaps the requested range (either end open).
/// </summary>
public static class ScheduleQueryExtensions
{
    public static IQueryable<Schedule> Between(this IQueryable<Schedule> schedules, DateTimeOffset? startOn, DateTimeOffset? endsOn) =>
        schedules.Where(e => (endsOn == null || e.RRule!.StartOn == null || e.RRule.StartOn <= endsOn)
                             && (startOn == null || e.RRule!.EndsOn == null || e.RRule.EndsOn >= startOn));

    public static IEnumerable<Schedule> Between(this IEnumerable<Schedule> schedules, DateTimeOffset? startOn, DateTimeOffset? endsOn) =>
        schedules.Where(e => (endsOn == null || e.RRule?.StartOn == null || e.RRule.StartOn <= endsOn)
                             && (startOn == null || e.RRule?.EndsOn == null || e.RRule.EndsOn >= startOn));

    public static Task<List<Schedule>> BetweenAsync(this IQueryable<Schedule> schedules, SearchFilter queryFilter, CancellationToken token = default) =>
        schedules.Between(queryFilter.StartOn, queryFilter.EndsOn).ToListAsync(token);
}
