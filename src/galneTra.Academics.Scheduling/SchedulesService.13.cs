/*
 * Checks whether a staff member is free over a date range, and adjusts a stream of schedule events
 * to the caller's permissions. The availability check widens the filter to whole days and loads
 * the teacher's live schedules in range. It expands the range into the wanted weekdays and returns
 * Ok or a localized error naming the first clash. The event stream reads four write permissions
 * once, then clears on each event the action flags that its time or those permissions forbid
 * before yielding it.
 */
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Schedule = galneTra.Academics.Models.Schedules.Schedule;

namespace galneTra.Academics.Scheduling
{
    public partial class SchedulesService : BaseAPI<galneTra.Academics.Models.Schedules.Schedule, SchedulesService>
    {
        public async Task<IActionResult> IsStaffAvailableAsync(
            long staffId,
            long? excludeScheduleId,
            long? excludeGroupId,
            DayOfWeek[]? weekDays,
            SearchFilter queryFilter,
            CancellationToken token = default)
        {
            queryFilter.Normalize(includeTime: true);
            // The range is widened to whole days: StartOn drops to midnight and EndsOn moves to
            // the end of its day.
            queryFilter.StartOn = queryFilter.StartOn.GetValueOrDefault().Date;
            queryFilter.EndsOn = queryFilter.EndsOn.GetValueOrDefault().Date.EndOfDay();
            // For a single-day range, the caller's weekDays are replaced by that day's own
            // weekday, so the one date is always checked.
            if (queryFilter.StartOn.GetValueOrDefault().Date == queryFilter.EndsOn.GetValueOrDefault().Date) weekDays = [queryFilter.StartOn.GetValueOrDefault().DayOfWeek];

            // The excluded ids stop a schedule or group being edited from clashing with itself. A
            // schedule counts only if its discipline has a non-deleted course in a non-deleted
            // group other than the excluded one.
            var schedules = await _repository.Of<Schedule>()
                .WithTracking()
                .Include(e => e.Teacher)
                .ThenInclude(e => e.Account)
                .Include(e => e.Discipline)
                .ThenInclude(e => e.Courses)
                .ThenInclude(e => e.Group)
                .Where(e => e.Teacher.Id == staffId && e.DeletedOn == null && e.Id != excludeScheduleId && e.Discipline.Courses.Any(d => d.DeletedOn == null && d.Group.DeletedOn == null && d.GroupId != excludeGroupId))
                .BetweenAsync(queryFilter, token);

            // Only days whose weekday is listed are kept, so a Monday-to-Sunday range with Monday
            // and Wednesday gives two dates. A null weekDays gives no dates at all.
            var eventDates = galneTra.Platform.Standard.Extensions.DateTimeExtensions.EachDay(queryFilter.StartOn, queryFilter.EndsOn).Where(d => weekDays?.Any(w => w == d.DayOfWeek) ?? false).ToList();

            // With no dates, All is true for the empty list, so the method returns Ok.
            var available = eventDates.All(d => !schedules.Any(s => (d.Date >= s.RRule.StartOn.Value.Date && d.Date <= s.RRule.EndsOn.Value.Date) && (s.RRule.StartAt > d.TimeOfDay || d.TimeOfDay > s.RRule.EndsAt)));
            if (available)
            {
                return Ok;
            }

            // This repeats the test above and takes the first matching schedule in date order, for
            // the message.
            var schedule = eventDates.Select(d => schedules.FirstOrDefault(s => (d.Date >= s.RRule.StartOn.Value.Date && d.Date <= s.RRule.EndsOn.Value.Date) && (s.RRule.StartAt > d.TimeOfDay || d.TimeOfDay > s.RRule.EndsAt))).FirstOrDefault(s => s != null);

            return Error(message: string.Format(R._0__is_teaching__1__from__2__to__3_,
                schedule?.Teacher?.Account?.FullName,
                schedule?.Discipline?.Courses?.FirstOrDefault()?.Group?.Name ?? schedules.FirstOrDefault()?.Discipline?.Name,
                schedule?.RRule.StartAt.AsTime(),
                schedule?.RRule.EndsAt.AsTime()
            ));
        }

        public async IAsyncEnumerable<ScheduleEvent> EventsAsync(long organizationId, [EnumeratorCancellation] CancellationToken token, IAsyncEnumerable<ScheduleEvent> events)
        {
            // Permissions are read once before the loop, so every event is judged against the same
            // answers.
            bool canWriteSchedule = await _authz.CanWrite<Schedule>(organizationId, token: token);
            bool canWriteAssiduity = await _authz.CanWrite<Assiduity>(organizationId, token: token);
            bool canWriteMark = await _authz.CanWrite<Mark>(organizationId, token: token);
            bool canSendSms = await _authz.CanWrite<DeliveryItem>(organizationId, token: token);

            await foreach (var @event in events.WithCancellation(token))
            {
                // The event is in the future, or it is today and its start time is later than the
                // current local time of day.
                if (@event.EventDate > DateTimeOffset.UtcNow || (@event.EventDate.Date == DateTimeOffset.UtcNow.Date && @event.StartAt > DateTimeOffset.UtcNow.LocalDateTime.TimeOfDay))
                {
                    @event.CanTakenAttendance = false;
                    @event.CanGraded = false;
                }
                else
                {
                    // Flags can only be cleared here, never set to true, so a flag the source left
                    // false stays false.
                    if (!canWriteAssiduity || !@event.CanTakenAttendance) @event.CanTakenAttendance = false;
                    if (!canWriteMark || !@event.CanGraded) @event.CanGraded = false;
                }

                if (!canWriteSchedule) @event.CanAssignSupervisor = false;
                if (!canWriteSchedule) @event.CanAssignGrader = false;
                if (!canWriteSchedule) @event.CanAssignTeacher = false;

                @event.Action = canWriteSchedule ? Platform.Standard.Models.Processing.EntityAction.EventPlanificationUpdated : Platform.Standard.Models.Processing.EntityAction.RowViewed;

                // This must come after the grading step, because it reads the final CanGraded
                // value.
                @event.CanSendSms = @event.CanGraded && canSendSms;

                yield return @event;
            }
        }
    }
}
