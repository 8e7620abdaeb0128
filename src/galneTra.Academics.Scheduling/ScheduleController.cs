/*
 * Serves HTTP actions over recurring schedules: creating them, reading one day's event or the full
 * record, cutting or deleting a series, skipping single days, and setting the teacher, supervisors
 * and graders. Each action loads the schedule through the inherited repository and runs a read or
 * write check, against the schedule or its organization, before it returns or changes anything.
 * When the teacher, supervisors or graders are set, staff are looked up only within the schedule's
 * organization and are granted read on the schedule through a grant wrapped in NoThrow. Building
 * events and daily lists is handed to SchedulesService.
 */
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.Calendar;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Hr.Staffs;
using Staff = galneTra.Platform.Models.Hr.Staff;

namespace galneTra.Academics.Scheduling;

public partial class ScheduleController(
    Factory                        factory,
    AcademicService                academics,
    SchedulesService               schedules
) : ApiController<Schedule, ScheduleModel, ScheduleCreateForm, ScheduleUpdateForm, ScheduleController>(factory)
{
    private readonly AcademicService _academics = academics;
    private readonly SchedulesService _schedules = schedules;

    public Task<IActionResult> Add(ScheduleCreateForm form, CancellationToken token)
    {
        return AddAsync(
            form,
            // The series is saved once, after the checks of Update, the write check and the rules.
            schedule => Update(schedule, form, token),
            // The teacher, supervisors and graders read the schedule, and so join its chat.
            async schedule =>
            {
                // Supervisors and graders are joined with the teacher; a schedule without a
                // teacher appends the default 0 rather than null, so the list stays one of plain
                // ids.
                var staffIds = (schedule.Supervisors ?? []).Concat(schedule.Graders ?? []).Select(e => e.Id).Append(schedule.TeacherId.GetValueOrDefault()).ToList();
                // Staff ids are turned into account ids and made Distinct, so a person who is both
                // supervisor and grader gets one grant.
                foreach (var accountId in await _repository.Of<Staff>().Where(e => staffIds.Contains(e.Id)).Select(e => e.AccountId).Distinct().ToListAsync(token))
                    await _authz.Grant(schedule, accountId, EntityAction.Read, token).NoThrow();
                return Ok;
            }
        );
    }

    [HttpGet("event/{scheduleId}/{scheduleDay}")]
    public async Task<ScheduleEvent> Event(Id scheduleId, [FromRoute] DateTimeOffset scheduleDay, CancellationToken token)
    {
        // Loads everything SchedulesService.Event reads: activity, discipline, recurrence rule,
        // supervisors and graders.
        var schedule = await _repository.Of<Schedule>().Include(e => e.Activity).Include(e => e.Discipline).Include(e => e.RRule)
            .Include(e => e.Supervisors).Include(e => e.Graders).FirstAsync((long)scheduleId, token);
        await EnsureCanRead(schedule);
        // Only the date part of the route value is passed, so any time in it is dropped; the
        // caller's account id goes along, or null without an account.
        return _schedules.Event(schedule, scheduleDay.Date, _account?.Id);
    }

    public Task<ScheduleModel> Get(Id id)
    {
        // The folder is loaded with its children so the model can show the schedule's files.
        return GetAsync<ScheduleModel>(id,
            e => e.Include(v => v.Discipline)
                .Include(v => v.Activity)
                .Include(v => v.Teacher)
                .Include(v => v.Supervisors)
                .Include(v => v.Graders)
                .Include(v => v.Folder!)
                    .ThenInclude(v => v.Children)
        );
    }

    public async Task<IActionResult> Delete(Id id, DateTimeOffset? date, CancellationToken token)
    {
        var result = await _repository.WithTracking()
            .Include(e => e.Activity)
            .FirstAsync(id, token);
        await EnsureCanWrite(result);

        // Without a date the whole series is deleted; with one, the series is cut so that the
        // given day falls outside it.
        if (date.NotEmpty())
        {
            // All occurrences are listed to find the nearest ones on either side of the date.
            var occurrences = result.RRule.Occurrences(null).ToArray();
            // When no occurrence lies before the date's day, the head is cut. Occurrences on 3, 10
            // and 17 with date 3 give a new start of 10, the first occurrence strictly after the
            // date.
            if (occurrences.All(e => e.Date >= date.GetValueOrDefault().Date))
            {
                result.RRule.StartOn = occurrences.FirstOrDefault(e => e > date.GetValueOrDefault().Date);
                // With no later occurrence, FirstOrDefault yields default(DateTimeOffset), which
                // is MinValue and not null, hence that check. The series is also deleted when the
                // new start passes the end or lands on the end's day.
                if (!result.RRule.StartOn.HasValue
                    || (result.RRule.EndsOn < result.RRule.StartOn)
                    || result.RRule.StartOn == DateTimeOffset.MinValue
                    || result.RRule.StartOn == DateTimeOffset.MaxValue
                    || result.RRule.StartOn.GetValueOrDefault().Date == result.RRule.EndsOn.GetValueOrDefault().Date)
                return await _repository.DeleteAsync(result.Id, token);
                // Only the start column is written.
                return await _repository.Update(result)
                    .Set(e => e.RRule.StartOn)
                    .SaveAsync(token);
            }
            // Otherwise the tail is cut: occurrences on 3, 10 and 17 with date 10 give an end of
            // 3, the last occurrence strictly before the date, so the date and everything after it
            // go.
            result.RRule.EndsOn = occurrences.Reverse().FirstOrDefault(e => e < date.GetValueOrDefault());
            // An empty search again gives MinValue; an end before the start also leaves nothing to
            // keep, so the row is deleted.
            if (!result.RRule.EndsOn.HasValue
                || (result.RRule.EndsOn < result.RRule.StartOn)
                || result.RRule.EndsOn == DateTimeOffset.MinValue
                || result.RRule.EndsOn == DateTimeOffset.MaxValue)
                return await _repository.DeleteAsync(result.Id, token);
            return await _repository.Update(result)
                .Set(e => e.RRule.EndsOn)
                .SaveAsync(token);
        }

        return await _repository.DeleteAsync(result.Id, token);
    }

    /// <summary>Leaves the occurrence of that day out of the series (GET, as the desktop sends it); true once saved.</summary>
    public async Task<bool> PostException(Id scheduleId, DateTimeOffset exceptionDay, CancellationToken token)
    {
        var result = await _repository.WithTracking().FirstAsync(scheduleId, token);
        // A failed write check gives false here instead of the failure result, matching the bool
        // the desktop reads.
        if (galneTra.Platform.Standard.Http.HttpExtensions.IsFailure(await EnsureCanWrite(result))) return false;
        // A missing list is treated as empty; the full value, time included, is appended and
        // duplicates are not checked, so repeating a day stores it twice.
        result.RRule.ExDate = [.. result.RRule.ExDate ?? [], exceptionDay];
        await _repository.SaveAsync(token);
        return true;
    }

    public IAsyncEnumerable<ScheduleEvent> Query(Id ownerId, DateTimeOffset scheduleDate, EntityKind scheduleOwner, CancellationToken token)
        => _schedules.ByDaily(ownerId, scheduleDate, scheduleOwner, token);

    [HttpPut]
    public async Task<IActionResult> Teacher(Id scheduleId, Id staffId, CancellationToken token)
    {
        var schedule = await _repository.Of<Schedule>().Include(e => e.Activity).FirstAsync(scheduleId, token);
        // Permission is judged on the organization that owns the schedule, not the schedule
        // itself.
        var orgId = await _repository.Db().GetOrganizationId(schedule, token);
        await EnsureCanWrite(orgId);
        // Restricting to the organization means a staff id from another organization is not found,
        // and nothing is written.
        var teacher = await _repository.Of<Staff>()
            .Where(e => e.OrganizationId == orgId)
            .FirstAsync(staffId, token);
        // The key is what the update writes (a navigation is no column of its own).
        schedule.TeacherId = teacher.Id;
        await _repository.Update(schedule).Set(e => e.TeacherId).SaveAsync(token);
        // The teacher reads the schedule, and so joins its chat (whose members are the schedule's readers).
        await _authz.Grant(schedule, teacher.AccountId, EntityAction.Read, token).NoThrow();
        return Ok;
    }

    public async IAsyncEnumerable<StaffModel> Supervisors(Id scheduleId, [EnumeratorCancellation] CancellationToken token)
    {
        var schedule = await _repository.WithTracking().Include(e => e.Supervisors)
            .Include(e => e.Activity).ThenInclude(e => e!.School)
            .FirstAsync(scheduleId, token);
        var orgId = await _repository.Db().GetOrganizationId(schedule, token);
        // Reading the supervisor list needs read access to the whole organization.
        await EnsureCanRead(orgId);
        foreach (var item in schedule.Supervisors)
        {
            yield return Map<StaffModel>(item);
        }
    }

    [HttpPut]
    [ActionName("Supervisors")]
    public async Task<IActionResult> AddSupervisors(Id scheduleId, [FromQuery] Id[] ids, CancellationToken token)
    {
        var schedule = await _repository.Of<Schedule>(true).WithTracking()
            .Include(e => e.Supervisors)
            .Include(e => e.Activity).ThenInclude(e => e!.School)
            .FirstAsync(scheduleId, token);
        var organizationId = await _repository.Db().GetOrganizationId(schedule, token);
        await EnsureCanWrite(organizationId);
        // Unknown ids and ids of staff outside the organization are dropped by the query below
        // without error.
        var staffList = ids.Select(e => (long)e).ToList();
        var staffs = await _repository.Of<Staff>(true)
            .Where(e => staffList.Contains(e.Id) && e.OrganizationId == organizationId)
            .ToListAsync(token);
        foreach (var staff in staffs)
        {
            // Staff already supervising are skipped, so repeated calls neither duplicate the link
            // nor grant again.
            if (schedule.Supervisors.All(e => e.Id != staff.Id))
            {
                schedule.Supervisors.Add(staff);
                await _authz.Grant(schedule, staff.AccountId, EntityAction.Read, token).NoThrow();
            }
        }
        // The whole tracked schedule is saved, writing the new supervisor links.
        return await _repository.UpdateAsync(schedule, token);
    }

    [HttpDelete]
    [ActionName("Supervisors")]
    public async Task<IActionResult> RemoveSupervisors(Id scheduleId, [FromQuery] Id[] ids, CancellationToken token)
    {
        var repository = _repository.Of<Schedule>(false).WithTracking();
        var schedule = await repository.Include(e => e.Supervisors)
            .Include(e => e.Activity).ThenInclude(e => e!.School)
            .FirstAsync(scheduleId, token);
        var organizationId = await _repository.Db().GetOrganizationId(schedule, token);
        await EnsureCanWrite(organizationId);
        var idList = ids.Select(e => (long)e).ToList();
        var staffs = await _repository.Of<Staff>(true)
            .Where(e => idList.Contains(e.Id) && e.OrganizationId == organizationId)
            .ToListAsync(token);
        foreach (var staff in staffs)
        {
            // Ids that are not current supervisors find no item and are ignored.
            var item = schedule.Supervisors.FirstOrDefault(e => e.Id == staff.Id);
            if (item is not null)
            {
                repository.Db().Entry(item).State = EntityState.Unchanged;
                schedule.Supervisors.Remove(staff);
            }
        }
        // The collection is flagged as modified so the save below writes the removed links.
        repository.Db().Entry(schedule).Collection(e => e.Supervisors).IsModified = true;
        foreach(var item in schedule.Graders)
        {
            repository.Db().Entry(item).State = EntityState.Unchanged;
        }
        return await repository.UpdateAsync(schedule, token);
    }

    [HttpPut]
    [ActionName("Graders")]
    public async Task<IActionResult> AddGraders(Id scheduleId, [FromQuery] Id[] ids, CancellationToken token)
    {
        var schedule = await _repository.Of<Schedule>(true).WithTracking().Include(e => e.Graders).Include(e => e.Supervisors)
            .Include(e => e.Activity).ThenInclude(e => e!.School)
            .FirstAsync(scheduleId, token);
        var organizationId = await _repository.Db().GetOrganizationId(schedule, token);
        // Unlike the supervisor actions, the write check is on the schedule itself; the
        // organization id only limits which staff can be added.
        await EnsureCanWrite(schedule);
        var idList = ids.Select(e => (long)e).ToList();
        var staffs = await _repository.Of<Staff>(true)
            .Where(e => idList.Contains(e.Id) && e.OrganizationId == organizationId)
            .ToListAsync(token);
        foreach (var staff in staffs)
        {
            // As with supervisors, existing graders are skipped, so adding the same id again
            // changes nothing and grants nothing.
            if (schedule.Graders.All(e => e.Id != staff.Id))
            {
                schedule.Graders.Add(staff);
                await _authz.Grant(schedule, staff.AccountId, EntityAction.Read, token).NoThrow();
            }
        }
        return await _repository.UpdateAsync(schedule, token);
    }
}
