/*
 * Checks whether a group is free in a date range and time window, returning Ok or a "group is
 * busy" error. The filter is widened to whole days, and the group's mandatory-course schedules are
 * loaded, plus its facultative ones unless the requirement being checked is facultative. The range
 * is expanded into days, optionally limited to weekdays, and each schedule's repeat rule is tested
 * for each day. Holidays of the group's school are consulted only when no schedule matches.
 */
using galneTra.Academics.Calendar;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Models.Calendar.RRule;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using static Microsoft.EntityFrameworkCore.EntityFrameworkQueryableExtensions;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
{
    public async Task<IActionResult> IsGroupFree(long groupId, SearchFilter queryFilter, Requirement forRequirement, long? excludeGroupId = null, long? excludeScheduleId = null, DayOfWeek[] weekDays = null, CancellationToken token = new CancellationToken())
    {
        // Mutates the caller's filter: StartOn drops to midnight and EndsOn moves to the end of
        // its day, so a partial-day range covers whole days; missing values become default dates.
        queryFilter.StartOn = queryFilter.StartOn.GetValueOrDefault().Date;
        queryFilter.EndsOn = queryFilter.EndsOn.GetValueOrDefault().Date.EndOfDay();

        var group = await _repository.Of<Group>().Include(e => e.Track).Include(e=> e.Courses).FirstAsync(groupId, token);

        // A single-day range ignores the weekDays argument and checks just that day's weekday.
        if (queryFilter.StartOn.GetValueOrDefault().Date == queryFilter.EndsOn.GetValueOrDefault().Date)
            weekDays = [queryFilter.StartOn.GetValueOrDefault().DayOfWeek];

        IEnumerable<Schedule> schedules = await _repository.Of<Schedule>().WithLazyLoading()
            .Where(e => e.Discipline.Courses.Any(course=> course.GroupId == groupId && (int)course.Requirement == (int)Requirement.Mandatory && course.GroupId != excludeGroupId) && e.Id != excludeScheduleId)
            .BetweenAsync(queryFilter, token);

        // Facultative-course schedules also count as conflicts, except when the slot being checked
        // is itself facultative.
        if (forRequirement != Requirement.Facultative)
        {
            var globalSchedules = await _repository.Of<Schedule>().WithTracking()
                .Where(e => e.Id != excludeScheduleId && e.Discipline.Courses.Any(course=> course.GroupId == groupId && (int)course.Requirement == (int)Requirement.Facultative && course.GroupId != excludeGroupId))
                .BetweenAsync(queryFilter, token);

            // Union drops schedules found by both queries, so none is counted twice.
            schedules = schedules.Union(globalSchedules).ToList();
        }

        // With weekDays null every day in the range is kept.
        var dates = queryFilter.StartOn.EachDay(queryFilter.EndsOn).Where(day => weekDays == null || weekDays.Contains(day.DayOfWeek)).ToList();

        if (dates.All(day => !schedules.Any(sch => sch.Repeat.Valid(queryFilter.StartAt, queryFilter.EndsAt, day))))
        {
            var holidays = Holidays(new ViewModels.QueryFilter { SchoolId = group.Track.SchoolId, StartOn = queryFilter.StartOn, EndsOn = queryFilter.EndsOn }, token);
            await foreach (var holiday in holidays)
            {
                // A break with a start time blocks only if it overlaps the requested time window;
                // a holiday without one blocks as soon as it is returned.
                if (holiday.RRule.StartAt is not null)
                {
                    if (holiday.IsBetween(queryFilter.StartAt, queryFilter.EndsAt))
                    {
                        return Error(R.Group_is_busy, string.Format(R.IsGroupFree__0__is_on___1___break_from__2_t__to__3_t_, group.Name, holiday.Name, holiday.RRule.StartAt, holiday.RRule.EndsAt));
                    }
                }
                else
                {
                    return Error(R.Group_is_busy, string.Format(R.IsGroupFree__0__is_on___1___holiday_from__2__to__3_, group.Name, holiday.Name, holiday.RRule.StartOn.ToShortDate(),holiday.RRule.EndsOn.ToShortDate()));
                }
            }
            return Ok;
        }

        // Picks the first day, in date order, that has a matching schedule, and uses its first
        // matching schedule for the message.
        var schedule = dates.Select(day => schedules.FirstOrDefault(sch => sch.Repeat.Valid(queryFilter.StartAt, queryFilter.EndsAt, day))).FirstOrDefault(sch => sch is not null);

        return Error(R.Group_is_busy, string.Format(R._0__is_busy_from__1__to__2_, schedule?.Discipline?.Courses.FirstOrDefault()?.Group?.Name, schedule?.RRule.StartAt.AsTime(), schedule?.RRule.EndsAt.AsTime()));
    }
}
