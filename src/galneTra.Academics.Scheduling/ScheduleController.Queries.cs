/*
 * Serves schedule endpoints that mostly hand work to the schedules service and the repository.
 * They remove graders from a stored schedule, preview or save planner output, check whether a
 * room, staff member or group is free, stream events, build group titles and summarise teaching.
 * Preview and Plan read the same planner stream; Preview only returns its events, while Plan
 * stores each booking. The two teaching summaries flatten loaded schedules into discipline and
 * group pairs and describe each schedule from them.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using galneTra.Data.Standard.Extensions;
using Humanizer;
using galneTra.Academics.ViewModels.Hr;

namespace galneTra.Academics.Scheduling;

public partial class ScheduleController
    : ApiController<Schedule, ScheduleModel, ScheduleCreateForm, ScheduleUpdateForm, ScheduleController>
{
    [HttpDelete, ActionName("Graders")]
    public async Task<IActionResult> RemoveGraders(
        Id scheduleId,
        [FromQuery] Id[] ids,
        CancellationToken token)
    {
        // The schedule is read with tracking so that the grader removal and the entry states set
        // below are seen by the save.
        var repository = _repository.Of<Schedule>().WithTracking();

        // Include all required objects

        var schedule = await repository.Include(e => e.Graders)
            .Include(e => e.Supervisors)
            .Include(e => e.Activity)
            .ThenInclude(e => e.School)
            .FirstAsync(scheduleId.Value, token);

        // Get and validate organization id

        var organizationId = await _repository.Db().GetOrganizationId(schedule, token);
        await EnsureCanWrite(schedule);

        // Remove grader(s)

        var idList = ids.Select(e => e.Value).ToList();

        // Only staff in the schedule's organization are matched, so ids from elsewhere remove
        // nothing, and an empty ids array removes nothing at all.
        var staffs = await _repository.Of<Staff>(true).Where(e => idList.Contains(e.Id) && e.OrganizationId == organizationId).ToListAsync(token);
        foreach (var staff in staffs)
        {
            // First throws when a matched staff member is not a grader of this schedule. The found
            // grader is set to Unchanged so its own staff row is not written, only its removal.
            var grader = schedule.Graders.First(e => e.Id == staff.Id);
            repository.Db().Entry(grader).State = EntityState.Unchanged;
            schedule.Graders.Remove(staff);
        }

        // Supervisors were loaded with the schedule; they are set to Unchanged as well so the save
        // leaves their rows alone.
        foreach (var supervisor in schedule.Supervisors)
            repository.Db().Entry(supervisor).State = EntityState.Unchanged;

        // The graders collection is flagged as modified so that the removed links are part of the
        // update.
        repository.Db().Entry(schedule).Collection(e => e.Graders).IsModified = true;

        return await repository.UpdateAsync(schedule, token);
    }

    /// <summary>
    /// Nothing is stored here; the booking half of each planner pair is dropped and only the events
    /// are streamed.
    /// </summary>
    [HttpPost]
    public async IAsyncEnumerable<ScheduleEvent> Preview(
        [FromBody] GenerateScheduleForm form,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The timetable planner (032) books rooms and teachers for the form; the events come back unsaved.
        await foreach (var (_, scheduleEvent) in _schedules.PlanSchedulingAsync(form, token))
            yield return scheduleEvent;
    }

    [HttpPost]
    public async Task<IActionResult> Plan(
        [FromBody] GenerateScheduleForm form,
        CancellationToken token)
    {
        // Start planning: the timetable planner (032) books rooms and teachers for the form, as Preview shows

        await foreach (var ((disciplineId, teacherId, activityId, roomId), scheduleEvent) in _schedules.PlanSchedulingAsync(form, token))
        {
            // Each booked session is saved as a schedule of its own, occurring once on its date.
            var date = new DateTimeOffset(scheduleEvent.EventDate.Date, TimeSpan.Zero);
            // For an event on day D, StartOn is D at 00:00 and EndsOn is one tick before D+1, both
            // at offset zero, so the rule spans exactly that day. ByDay holds D's weekday, and
            // Once with Count 1 gives a single occurrence.
            var schedule = new Schedule
            {
                DisciplineId = disciplineId,
                TeacherId = teacherId,
                ActivityId = activityId,
                RoomId = roomId,
                RRule = new galneTra.Platform.Models.Calendar.RRule
                {
                    Freq = galneTra.Platform.Standard.Models.Definition.Dates.TimeInterval.Once,
                    Count = 1,
                    ByDay = [date.DayOfWeek],
                    StartOn = date,
                    EndsOn = date.AddDays(1).AddTicks(-1),
                    StartAt = TimeOnly.FromTimeSpan(scheduleEvent.StartAt),
                    EndsAt = TimeOnly.FromTimeSpan(scheduleEvent.EndsAt)
                }
            };
            await _repository.AddAsync(schedule, token);
        }

        return Ok;
    }

    /// <summary>
    /// The room, staff and group checks share one shape. The filter's resource id, or Id.Empty when
    /// it is absent, goes to the schedules service with the weekdays and the optional schedule id,
    /// and the service's result is returned unchanged.
    /// </summary>
    public async Task<IActionResult> IsRoomFree(
        [FromQuery] DayOfWeek[] weekDays, [FromQuery] Id? scheduleId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        // The service holds the check; the query filter names the resource.
        return await _schedules.IsRoomFree(queryFilter.RoomId ?? Id.Empty, weekDays, scheduleId, null, queryFilter, token);
    }

    public async Task<IActionResult> IsStaffFree(
        [FromQuery] DayOfWeek[] weekDays, [FromQuery] Id? scheduleId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        // The service holds the check; the query filter names the resource.
        return await _schedules.IsStaffFree(queryFilter.StaffId ?? Id.Empty, weekDays, scheduleId, null, queryFilter, token);
    }

    /// <summary>
    /// The group check also forwards the requested requirement level.
    /// </summary>
    public async Task<IActionResult> IsGroupFree(
        [FromQuery] DayOfWeek[] weekDays, [FromQuery] Requirement forRequirement, [FromQuery] Id? scheduleId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        // The service holds the check; the query filter names the resource.
        return await _schedules.IsGroupFree(queryFilter.GroupId ?? Id.Empty, weekDays, forRequirement, scheduleId, null, queryFilter, token);
    }

    public IAsyncEnumerable<ScheduleEvent> ByStaff(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return _schedules.ByStaff(queryFilter, token);
    }

    public IAsyncEnumerable<ScheduleEvent> ByStudent(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return _schedules.ByStudent(queryFilter, token);
    }

    public IAsyncEnumerable<ScheduleEvent> ByGroup(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return _schedules.ByGroup(queryFilter, token);
    }

    /// <summary>
    /// The account id comes from the signed-in caller, not from the filter.
    /// </summary>
    public IAsyncEnumerable<ScheduleEvent> ByAccount(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return _schedules.ByAccount(_account.Id, queryFilter, token);
    }

    /// <summary>
    /// A missing group gives a null number and track, which string.Format writes as empty text, so
    /// a title string still comes back.
    /// </summary>
    public async Task<string> ScheduleTitle(Id groupId, CancellationToken token)
    {
        var group = await _repository.Of<Group>(true).FirstOrDefaultAsync(groupId.Value, token);
        return string.Format(R.Plan_a_schedule_for__0_____1_, group?.Number, group?.Track?.Number);
    }

    public async Task<string> EvaluationTitle(Id groupId, CancellationToken token)
    {
        var group = await _repository.Of<Group>(true).FirstOrDefaultAsync(groupId.Value, token);
        return string.Format(R.Plan_an_evaluation_for__0_____1_, group?.Number, group?.Track?.Number);
    }

    /// <summary>
    /// The attendance and correction titles use one resource and the group's name instead of its
    /// number; the owner id is looked up as a group id.
    /// </summary>
    public async Task<string> AttendanceTitle(Id ownerId, CancellationToken token)
    {
        var group = await _repository.Of<Group>(true).FirstOrDefaultAsync(ownerId.Value, token);
        return string.Format(R.Schedules__0_____1_, group?.Name, group?.Track?.Number);
    }

    public async Task<string> CorrectionTitle(Id ownerId, CancellationToken token)
    {
        var group = await _repository.Of<Group>(true).FirstOrDefaultAsync(ownerId.Value, token);
        return string.Format(R.Schedules__0_____1_, group?.Name, group?.Track?.Number);
    }

    public async IAsyncEnumerable<TeachingModel> DisciplinesTeaching(
        [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Disciplines are included with their courses and groups because the discipline and group
        // pairs below are built from them.
        var repository = _schedules.Schedules(queryFilter)
            .Include(e => e.Discipline)
            .Include(e => e.Activity)
            .Include(e => e.Discipline!.Courses).ThenInclude(e => e.Group)
            .Include(e => e.Teacher).ThenInclude(e => e!.Account);

        var schedules = await repository.ToListAsync(token);

        // Each schedule that has a discipline becomes one row per course of that discipline. A
        // discipline with three courses gives three rows for each of its schedules.
        var teaching = schedules.Where(e => e != null && e.Discipline != null)
            .Select(e => new { schedule = new { e.Activity, e.Discipline }, groups = e.Discipline.Courses.Select(v => v.Group) })
            .SelectMany(e => e.groups, (e, group) => new { e.schedule, group })
            .ToList();

        var list = new Dictionary<long, TeachingModel>();
        foreach (var schedule in schedules)
        {
            // The named staff member is the teacher, else the first grader, else the first
            // supervisor. With none of these, the name is null, the title ends in empty
            // parentheses and the key is 0.
            var staff = schedule.Teacher ?? schedule.Graders.FirstOrDefault() ?? schedule.Supervisors.FirstOrDefault();
            var name = staff == null
            ? null
            : $"{staff.FullName}";

            var key = staff == null ? 0 : staff.Id;

            // Rows are matched by discipline id across all loaded schedules, so a group appears
            // once per schedule teaching that discipline. Groups are then listed by track number,
            // so track 1 comes before track 2.
            var disciplines = teaching.FindAll(e => e.schedule.Discipline.Id == schedule.Discipline.Id);
            var groups = disciplines.Select(e => e.group).ToList();
            // The dictionary keeps only the last model per staff key, but each model is yielded
            // right after it is stored, so the stream carries one entry per schedule.
            list[key] = new TeachingModel
            {
                DisciplineId = schedule.DisciplineId ?? 0,
                Name = $"{R.Disciplines}({name})",
                Description = string.Join(", ", groups.OrderBy(e => e.Track?.Number).Select(e => e.FullName))
            };

            yield return list[key];
        }
    }

    public async IAsyncEnumerable<TeachingModel> GroupsTeaching(
        [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var channel = await _schedules.Schedules(queryFilter).Include(e => e.Discipline).Include(e => e.Activity).Include(e => e.Discipline!.Courses).ThenInclude(e => e.Group).Include(e => e.Teacher!.Account)
            .ToListAsync();

        var teaching = channel.Where(e => e != null && e.Discipline != null)
            .Select(e => new { schedule = new { e.Activity, e.Discipline }, groups = e.Discipline.Courses.Select(v => v.Group) })
            .SelectMany(e => e.groups, (e, group) => new { e.schedule, group })
            .ToList();

        foreach (var schedule in channel.Where(e => e.Discipline != null))
        {
            // The group comes from the first course not deleted whose group is also not deleted;
            // schedules without a teacher are then skipped.
            var group = schedule.Discipline!.Courses.Where(e => !e.DeletedOn.HasValue).Select(e => e.Group)
                .FirstOrDefault(e => !e.DeletedOn.HasValue);
            if (schedule.Teacher == null)
                continue;

            if (schedule.Discipline.Courses.Any(v => !v.DeletedOn.HasValue && v.GroupId == group!.Id))
            {
                var staff = schedule.Teacher!;
                var name = staff == null
                ? null
                : $"{staff.FullName}";

                var key = group!.Id;

                var disciplines = teaching.FindAll(e => e.schedule.Discipline.Id == schedule.Discipline!.Id);
                var groups = disciplines.Select(e => e.group).ToList();
                // The title pairs the groups resource with the teacher's full name; the
                // description lists groups as DisciplinesTeaching does.
                yield return new TeachingModel
                {
                    DisciplineId = schedule.DisciplineId ?? 0,
                    Name = $"{R.Groups}({name})",
                    Description = string.Join(", ", groups.OrderBy(e => e.Track?.Number).Select(e => e.FullName))
                };
            }
        }
    }
}
