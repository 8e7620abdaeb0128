/*
 * Part of the schedules service that finds requirement incompatibilities between schedules and
 * streams candidate schedule events. GetScheduleIncompatabilityConflicts and GetConflicts both
 * turn schedules' incompatible requirements into RequirementConflict pairs and return them as a
 * paged Ok result. When it finds no conflict, GetConflicts instead tries each calculated time slot
 * on the found schedules and returns those schedules. TestToGenerate wraps GenerateTimeSlots,
 * linking the service token with the caller's when needed and disposing the linked source through
 * DisposeWhenDone. GenerateTimeSlots yields one ScheduleEvent per available week date, marked
 * inactive when no slot exists or a time restriction is exceeded.
 */
using Humanizer;
using galneTra.Academics.Calendar;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Scheduling
{
    public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
    {
        /// <summary>
        /// Returns, paged, the incompatible requirements of schedules in the group's date range and
        /// weekdays, each paired with the schedule's own requirement for this group; excludeGroupId
        /// and excludeScheduleId drop pairs whose requirement is attached to matching schedules.
        /// </summary>
        public async Task<IActionResult> GetScheduleIncompatabilityConflicts(long groupId, long? excludeGroupId, long? excludeScheduleId, DayOfWeek[] weekDays, Platform.Standard.Models.SearchFilter queryFilter, CancellationToken token, Requirement forRequirement = Requirement.Incompatible)
        {
            // An unknown groupId gives a not-found answer before any query runs.
            Group? group = await ExDbContext().Group.AsNoTracking().GetGroup(DataSource, groupId)
                .FirstOrDefaultAsync(token);

            if (group == null)
            {
                return NotFound();
            }

            // Schedules are narrowed by weekday, the group's start-to-last date span and
            // requirement kind, then to this group, then to those carrying a requirement with an
            // incompatible link. In the Any predicate && binds tighter than ||, so a
            // schedule-sourced requirement qualifies for any group, while a group-sourced one must
            // belong to groupId.
            IQueryable<Schedule> query = DataSource
                .AsNoTracking()
                .Schedules
                .GetSchedules(DataSource, weekDays, group!.StartDate.DateTime, group!.LastDate.DateTime, forRequirement: forRequirement)
                .GetSchedules(DataSource, groupId: groupId) // LOAD REQ FROM SCHEDULE SOURCE, FROM THIS GROUP
                .Where(x => DataSource.Set<Requirement>().GetRequirements(DataSource, forSchedule: x, showHidden: true).Any(x => (x.ValueFrom == RequirementSource.Schedule || x.ValueFrom == RequirementSource.Group && x.ValueGroupId == groupId) && x.InCompatableRequirement != null));

            // Each incompatible requirement of a schedule becomes one pair; ConflictingRequirement
            // is that schedule's first requirement for this group with no incompatible link, or
            // null if there is none. ToList runs the query here, so the exclusion filter below
            // works on the list in memory.
            List<RequirementConflict> exclusions = query.SelectMany(x => x.Requirements.GetIncompatibleRequirements(DataSource).Select(y => new RequirementConflict
            {
                ConflictingRequirement = x.Requirements.FirstOrDefault(x => x.InCompatableRequirementId == null && x.ValueGroupId == groupId),
                Requirement = y
            })).ToList();

            if (excludeGroupId != null)
            {
                // The predicate is widened with Or, so a requirement matches on the excluded group
                // id, or also on the excluded schedule id when one is given.
                Expression<Func<Requirement, bool>> exp = PredicateBuilder.New<Requirement>();

                exp = exp.Or(x => x.ValueGroupId == excludeGroupId);

                // The schedule check is only added together with a group exclusion; an
                // excludeScheduleId given without excludeGroupId has no effect.
                if(excludeScheduleId != null)
                {
                    Expression<Func<Requirement, bool>> exp1 = x => x.ValueScheduleId == excludeScheduleId;

                    exp = exp.Or(exp1);
                }

                // Pairs whose requirement applies on Edit are kept; any other pair is dropped when
                // one of the requirement's schedules matches the predicate.
                exclusions = exclusions.Where(x => x.Requirement!.RequirementOn == RequirementOn.Edit || !x.Requirement!.Schedules.Any(exp.Compile())).ToList();
            }

            return Ok(ApplyPageFilter(queryFilter.PageOptions, () => exclusions.AsQueryable()));
        }

        /// <summary>
        /// Holds a set of schedules with their conflicts; both lists start empty rather than null.
        /// </summary>
        public class CheckScheduleConflicts()
        {
            public List<Schedule> Schedules { get; set; } = [];
            public List<RequirementConflict> Conflicts { get; set; } = [];
        }

        /// <summary>
        /// Pairs an incompatible Requirement with the checked schedule's requirement it clashes
        /// with; ConflictingRequirement stays null when no such counterpart is found.
        /// </summary>
        public class RequirementConflict()
        {
            public Requirement? ConflictingRequirement { get; set; } = null;
            
            public required Requirement Requirement { get; set; }
        }

        public IAsyncEnumerable<((long, long?, long, long?), ScheduleEvent)> TestToGenerate(GenerateScheduleForm form, CancellationToken token = default)
        {
            CancellationTokenSource? cst = null;

            // A caller token is linked with the service token only when the service token is set
            // and differs from it. The linked source is disposed once enumeration ends.
            if (!this.token.Equals(CancellationToken.None) && !this.token.Equals(token))
            {
                cst = CancellationTokenSource.CreateLinkedTokenSource(this.token, token);
                token = cst.Token;
            }


            // The linked token, when created, reaches the iterator in place of the caller's
            // token.
            return cst == null ? GenerateTimeSlots(form, token) : DisposeWhenDone(cst, GenerateTimeSlots(form, token));
        }

        /// <summary>
        /// The using block ends when the loop finishes, an exception propagates, or the consumer
        /// disposes the enumerator early, so once enumeration has begun the linked source is
        /// released in each of those cases.
        /// </summary>
        private static async IAsyncEnumerable<((long, long?, long, long?), ScheduleEvent)> DisposeWhenDone(CancellationTokenSource cst, IAsyncEnumerable<((long, long?, long, long?), ScheduleEvent)> source)
        {
            using (cst)
            {
                await foreach (var item in source)
                {
                    yield return item;
                }
            }
        }


        /// <summary>
        /// Each week-date item yields at most one event keyed by item.Key, whose first member is
        /// the recurrence template id; cancellation is checked once per item.
        /// </summary>
        async IAsyncEnumerable<((long, long?, long, long?), ScheduleEvent)> GenerateTimeSlots(GenerateScheduleForm form, [EnumeratorCancellation] CancellationToken token = default)
        {
            await foreach (var item in GetAvailableWeekDates(form.QueryFilter))
            {
                token.ThrowIfCancellationRequested();
                (Schedule, List<TimeSpanEx>) temp = (new Schedule() { RecurrenceTemplateId = item.Key.Item1 }, await GetAvailableTimeSlots(form, recurrenceTemplateId: item.Key.Item1, scheduleDate: (new DateTime(item.Check.Start.Year, item.Check.Start.Month, item.Check.Start.Day), new DateTime(item.Check.End.Year, item.Check.End.Month, item.Check.End.Day))));
                
                // Event id and original id both take the recurrence template id as text, and
                // DateSpan keeps the full checked span.
                ScheduleEvent scheduledGroup = new()
                {
                    Description = form.Name,
                    EventTitle = form.Name,
                    EventId = item.Key.Item1.ToString(),
                    OriginalEventId = item.Key.Item1.ToString(),
                    PlannerSubjectId = form.SubjectId,
                    DateSpan = item.Check,
                };
                
                // With no available time slot, the event is yielded as inactive with Flag All, and
                // no recurrence lookup is done.
                if(temp.Item2.Count == 0)
                {
                    scheduledGroup.IsActive = false;
                    scheduledGroup.Flag = SearchOption.All;
                    
                    yield return (item.Key, scheduledGroup);

                    continue;
                }

                (Schedule? schedule, DateTime startDate, DateTime endDate, _) = item.Key.Item1.GetLastItemByRecurrence(dates: await item.Get(), scheduleExceptions: temp.Item1.GetScheduleExceptions(DataSource));
                
                // EndTime is the last recurrence schedule's end time placed on startDate; when no
                // schedule is found, the item is skipped and nothing is yielded for it.
                if ((scheduledGroup.EndTime = schedule?.TimeEnd.GetDateTimeFromTime(startDate)) == null)
                {
                    continue;
                }

                // Start is counted back from the end, e.g. an end of 10:00 with DurationMinutes 45
                // gives 09:15.
                scheduledGroup.StartTime = scheduledGroup.EndTime.Value.AddMinutes(-form.DurationMinutes);

                // Each pass maps the remaining slots onto the start day of the checked span,
                // adjusted by TimeZoneGap, and asks TimeExceedsMaximum for one exceeded
                // restriction. That slot is removed and the next pass repeats with the rest, until
                // none is exceeded or no slot remains.
                do
                {
                    (ScheduleRequirementRestriction Requirement, TimeRestriction TimeRestriction, TimeSpanEx TimeSpanEx)? result = temp.Item2.Select(x => temp.RetrieveTimeRestriction(form, new TimeSpanEx(new DateTime(item.Check.Start.Year, item.Check.Start.Month, item.Check.Start.Day).Add(form.TimeZoneGap, x.Start - form.TimeZoneGap), new DateTime(item.Check.Start.Year, item.Check.Start.Month, item.Check.Start.Day).Add(form.TimeZoneGap, x.End - form.TimeZoneGap)))).ToList().TimeExceedsMaximum();

                    if(result != null)
                    {
                        scheduledGroup.IsActive = false;
                        // A hard requirement sets Flag All and any other type None; later passes
                        // overwrite it, so the flag reflects the last exceeded restriction.
                        scheduledGroup.Flag = result.Value.Requirement.RequirementType == RequirementType.Hard ? SearchOption.All : SearchOption.None;

                        temp.Item2.Remove(result.Value.TimeSpanEx);
                    }
                    else
                    {
                        break;
                    }
                }
                while(temp.Item2.Count > 0);

                // IsActive becomes true only if no pass found an exceeded restriction, since a
                // false set in the loop is not null.
                scheduledGroup.IsActive ??= true;

                yield return (item.Key, scheduledGroup);
            }
        }

        /// <summary>
        /// Returns either paged requirement conflicts for schedules found through the schedule's
        /// requirements on CompareDate or, when there are none, the found schedules after each
        /// calculated time slot is tried on them.
        /// </summary>
        public async Task<IActionResult> GetConflicts(TransferForm form, DayOfWeek weekDay, CancellationToken token)
        {
            switch(form.Tag)
            {
                case ConflictTag.Requirement:

                    await GetConflictRequirements(forSchedule: form.ScheduleId, forGroup: form.GroupId, token: token);

                    break;
            }

            // ScheduleId must be set, since .Value throws otherwise; the loaded schedule's
            // requirements are then fetched before the search by requirements.
            Schedule schedule = await GetById(form.ScheduleId!.Value, form.QueryFilter, token);

            await GetRequirements(schedule, token: token);

            (DateTime? slotStartTime, DateTime? slotEndTime) = form.TimeSchedules.First(x => x.Weekday == weekDay);

            // First throws when TimeSchedules has no entry for weekDay. Each bound is
            // CompareDate's day plus the slot's hour, minute and second, e.g. a slot start of
            // 08:30:00 gives 08:30 on that day, or midnight of that day when the slot time is
            // null.
            List<Schedule> schedules = [.. FindScheduleViaRequirements(schedule, Start: slotStartTime  == null ? (new DateTime(form.CompareDate.Value.Date.Year, form.CompareDate.Value.Month, form.CompareDate.Value.Day)) : (new DateTime(form.CompareDate.Value.Date.Year, form.CompareDate.Value.Month, form.CompareDate.Value.Day, slotStartTime.Value.Hour, slotStartTime.Value.Minute, slotStartTime.Value.Second)),
            End: slotEndTime == null ? (new DateTime(form.CompareDate.Value.Date.Year, form.CompareDate.Value.Month, form.CompareDate.Value.Day)) : (new DateTime(form.CompareDate.Value.Date.Year, form.CompareDate.Value.Month, form.CompareDate.Value.Day, slotEndTime.Value.Hour, slotEndTime.Value.Minute, slotEndTime.Value.Second)))];

            if (schedules.Count != 0)
            {
                List<RequirementConflict> requirementConflicts = [];

                // Unlike the group version, ConflictingRequirement is the schedule's first
                // requirement with no incompatible link, whatever group it belongs to.
                schedules.ForEach(schedule => requirementConflicts.AddRange(schedule.Requirements.GetIncompatibleRequirements(DataSource).Select(x => new RequirementConflict()
                {
                    ConflictingRequirement = schedule.Requirements.FirstOrDefault(x => x.InCompatableRequirementId == null),
                    Requirement = x
                })));

                // Conflicts take precedence: when any exist they are returned and the slot search
                // below is skipped.
                if(requirementConflicts.Count > 0)
                {
                    return Ok(ApplyPageFilter(form.QueryFilter.PageOptions, () => requirementConflicts.AsQueryable()));
                }
            }

            // A missing SearchOption defaults to None before the slot search.
            form.SearchOption ??= SearchOption.None;
            
            List<Schedule> schedulesHelper = [];

            // The scheduling helper is built on the schedule source and disposed when the slot
            // search ends.
            using(DateTimeSchedulingHelper timing = new(manager: DataSource.ScheduleSource))
            {
                // Slots come from the form's time schedules, restructured into available times for
                // CompareDate's day.
                foreach (DateTimeSlot slot in timing.CalculateTimeSlots(form.CompareDate.Value.Date, availableTimes: timing.RestructureAvailableTime(form.TimeSchedules)))
                {
                    // A slot is skipped when a schedule in schedulesHelper already has the same
                    // start and end.
                    if (schedulesHelper.Any(x => x.TimeStart == slot.Start && x.TimeEnd == slot.End))
                    {
                        continue;
                    }
                    
                    // Each schedule is given the slot's start and end in memory before its
                    // time-slot commands are computed, so the returned schedules carry the times
                    // last assigned to them.
                    foreach (Schedule schedule1 in schedules)
                    {
                        (schedule1.TimeStart, schedule1.TimeEnd) = (slot.Start, slot.End);

                        (string, ScheduleCompatableCenter[]) commands = schedule1.GetCommandTimeSlots(this, DataSource, manager: timing);

                        // SHOW SCHEDULE IF COMPATABLE
                        if (commands.Item2.Length == 2)
                        {
                            // A two-entry result ends the pass through the schedules for this
                            // slot; the next slot starts again from the first schedule.
                            break;
                        }
                    }
                }

                // The schedules found through requirements are replaced only when schedulesHelper
                // holds at least one schedule.
                if(schedulesHelper.Count > 0)
                {
                    schedules = schedulesHelper;
                }
            }

            return Ok(ApplyPageFilter(form.QueryFilter.PageOptions, () => schedules.AsQueryable()));
        }
    }
}
