using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Calendar;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Students;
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
using galneTra.Platform.Standard.Models.Shared.Recordings;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModel.Standard.Models.Recordings;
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
        var repository = _repository.Of<Schedule>().WithTracking();

        // Include all required objects

        var schedule = await repository.Include(e => e.Graders)
            .Include(e => e.Supervisors)
            .Include(e => e.Activity)
            .ThenInclude(e => e.School)
            .FirstAsync(scheduleId._(), token);

        // Get and validate organization id

        var organizationId = await _repository.Db().GetOrganizationId(schedule, token);
        await EnsureCanWrite(schedule);

        // Remove grader(s)

        var idList = ids.Select(e => e._()).ToList();

        var e = await _repository.Of<Staff>(true).Where(e => idList.Contains(e.Id) && e.OrganizationId == organizationId).ToListAsync(token);
        foreach (var staff in e)
        {
            var x = schedule.Graders.First(e => e.Id == staff.Id);
            repository.Db().Entry(x).State = EntityState.Unchanged;
            schedule.Graders.Remove(staff);
        }

        foreach (var e1 in schedule.Supervisors)
            repository.Db().Entry(e1).State = EntityState.Unchanged;

        repository.Db().Entry(schedule).Collection(e => e.Graders).IsModified = true;

        return await repository.UpdateAsync(schedule, token);
    }

    [HttpPost]
    public async IAsyncEnumerable<ScheduleEvent> Preview(
        [FromBody] GenerateScheduleForm form,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Include selected free groups

        var groups = await _repository.Of<Group>(true).IdIn(form.GroupIds, token).ToListAsync();
        var list = await _repository.Of<Schedule>(true)
            .Include(e => e.Folder)
            .ThenInclude(e => e.Children)
            .Include(e => e.Teacher)
            .Include(e => e.Supervisors)
            .Include(e => e.Graders)
            .Include(e => e.Activity)
            .Include(e => e.Discipline)
            .TypeIn(Schedule.Types, form.Category)
            .DisciplineIdIn([..form.DisciplineIds])
            .TeacherIdIn([..form.StaffIds])
            .GroupIdIn([..form.GroupIds])
            .ToListAsync(token);

        var groupsByScheduled = list.Select(e => new { schedule = new { e.Activity, e.Discipline }, groups = e.Discipline.Courses.Select(v => v.Group) })
            .SelectMany(e => e.groups, (e, group) => new { e.schedule, group })
            .ToList();

        var groupIdsScheduled = groupsByScheduled.Select(e => e.group.Id).ToList();

        var free = groups
            .Where(e => e.Category == form.Category 
                 && e.State == GroupState.Pending
                 && 0 == groupIdsScheduled.Count(gid => gid == e.Id))
            .ToList();

        if (free.Count == 0)
        {
            yield break;
        }

        // Filtering according to selected staffs

        var filteredByStaff = form.StaffIds.Any() ? list.Where(e => e.TeacherId._() == e.TeacherId) : [];
        foreach (var staffId in form.StaffIds)
        {
            var staff = staffId._();
            filteredByStaff = filteredByStaff.Where(e => e.TeacherId == staff || e.Supervisors.Any(v => v.Id == staff) || e.Graders.Any(v => v.Id == staff));
        }

        var teachd = filteredByStaff.ToList();

        // Planning

        foreach (var group in free)
        {
            var schedule = list.FirstOrDefault(e => e.Category == form.Category 
                                            && e.Discipline.Team != group.Track!.Team);
            if (schedule == null)
            {
                var msg = $"Unable to find default schedule, please configure for {form.Category.Humanize()}";
                yield return new ScheduleEvent
                {
                    Group = group,
                    Groups = [group],
                    Staffs = null,
                    Details = new TimeDetailAggregate
                    {
                        From = DateTime.Now,
                        To = DateTime.Now,
                        Message = msg
                    }
                };

                continue;
            }

            var rosters = schedule.Filter(group.Track!.Team!).Where(e => e.Category == form.Category).ToList();

            var firstDate = group.GetFirstDate();
            var lastDate = group.GetLastDate();

            var rostersHasError = rosters.FirstOrDefault(e => e.Validity.From > firstDate || e.Validity.To < lastDate);
            if (rostersHasError != null)
            {
                var msg = $"Teaching dates, {group.GetFirstDate()} to {group.GetLastDate()} out of range for roster  {rostersHasError.Title}";
                yield return new ScheduleEvent
                {
                    Group = group,
                    Groups = [group],
                    Staffs = null,
                    Details = new TimeDetailAggregate
                    {
                        From = DateTime.Now,
                        To = DateTime.Now,
                        Message = msg
                    }
                };

                continue;
            }

            (Schedule roster, List<TimeDetail> times, string? msg) details = default;
            foreach (var roster in rosters)
            {
                var e = Scheduler.Availability(roster, [group], teachd, forRequirement: ScheduleCategory.Plan);
                if (e.times.Any())
                {
                    details = (roster, e.times, e.message);
                    break;
                }

                details = (roster, e.times, e.message);
            }

            yield return new ScheduleEvent
            {
                Group = group,
                Groups = [group],
                Staffs = null,
                Details = new TimeDetailAggregate
                {
                    From = details.times.Min(e => e.From),
                    To = details.times.Max(e => e.To),
                    Message = details.msg,
                    Details = details.times
                }
            };
        }
    }

    [HttpPost]
    public async Task<IActionResult> Plan(
        [FromBody] GenerateScheduleForm form,
        CancellationToken token)
    {
        // Validation

        var msg = await ValidateForm(form, token);
        if (!string.IsNullOrEmpty(msg))
            return WebApp.Error(msg);

        var type = form.Category._();

        // Load available time plannings

        var schedules = await _repository.Of<Schedule>(true)
            .Include(e => e.Folder)
            .ThenInclude(e => e.Children)
            .Include(e => e.Teacher)
            .Include(e => e.Supervisors)
            .Include(e => e.Graders)
            .Include(e => e.Activity)
            .Include(e => e.Discipline)
            .TypeIn(Schedule.Types, form.Category)
            .DisciplineIdIn([..form.DisciplineIds])
            .TeacherIdIn([..form.StaffIds])
            .GroupIdIn([..form.GroupIds])
            .ToListAsync(token);

        // Load selected free groups

        var groups = await _repository.Of<Group>(true)
            .IdIn(form.GroupIds, token)
            .ToListAsync();

        Staff? staff = null;
        if (form.StaffIds.LongCount() > 0)
            staff = await _repository.Of<Staff>(true).FirstOrDefaultAsync(form.StaffIds[0]._(), token);

        var plans = new List<object>();
        foreach (var group in groups.Where(e => e.State == GroupState.Pending))
        {
            var discipline = group.Discipline;
            var activity = discipline.Activity;

            var rosters = activity.Teaching.Rosters.Where(e => e.Category == type)
                .ToList();

            var firstDate = group.GetFirstDate();
            var lastDate = group.GetLastDate();

            if (rosters.Sum(e => e.Validity.Days) < (lastDate.DayNumber - firstDate.DayNumber))
            {
                msg = string.Format(R.Roster_time_span_short_for__0__attend, schedules.Title(group));
                return WebApp.Error(msg);
            }
        }

        // Start planning

        var timesheets = new List<Schedule>();
        foreach (var group in groups.Where(e => e.State == GroupState.Pending))
        {
            var discipline = group.Discipline;
            var activity = discipline.Activity;

            msg = CheckStaffingLevel(schedules, group, activity);
            if (!string.IsNullOrEmpty(msg))
                return WebApp.Error(msg);

            var rosters = activity.Teaching.Rosters.Where(e => e.Category == type)
                .ToList();

            foreach (var roster in rosters)
            {
                var time = Scheduler.FindFreeSchedule(roster, group, groups, timesheets);
                if (time == null)
                    continue;

                var title = schedules.Title(group, activity, type);
                var schedule = await _repository.Of<Schedule>(true).FirstOrDefaultAsync(e => e.Title == title, token);
                if (schedule == null)
                {
                    schedule = await _repository.Of<Schedule>(true).Include(e => e.Folder).ThenInclude(e => e.Children).FirstOrDefaultAsync(e => e.ActivityId == activity.Id && e.Category == type, token);
                    if (schedule == null)
                    {
                        schedule = await _repository.Of<Activity>(true).Where(e => e.Category == type).Select<Activity, Schedule?>(e => e.Default).FirstOrDefaultAsync(token);
                        if (schedule == null)
                            return WebApp.Error(R.Unable_to_find_default_schedule__please_configure_for__0_, type.Humanize());
                    }

                    var previousFolder = schedule.Folder;
                    var folder = previousFolder.Copy();
                    folder.Children = previousFolder.Children.ToObservable();

                    var timeline = schedule.Timeline.Copy();
                    schedule = new Schedule(title: title, content: schedule.Content, from: roster.Schedule.From, to: roster.Schedule.To, category: type)
                    {
                        Folder = folder,
                        Timeline = timeline
                    };
                }

                schedule.DisciplineId = discipline.Id;
                schedule.ActivityId = activity.Id;
                schedule.TeacherId = staff?.Id;
                schedule.Remark = schedules.Title(group);
                schedule.Category = type;

                foreach (var grader in staff != null ? [staff] : schedules.DisciplinesTeaching(discipline).Select(e => e.Instructor).ToList())
                {
                    if (schedule.Graders.IsNotNullNorEmpty() && schedule.Graders.Any(e => e.Id == grader.Id))
                        continue;

                    var tsx = schedule.TimeSheets.Where(e => e.Category == ScheduleCategory.Timesheet && e.StudentId == null && e.StaffId == null && e.RoomId == null && e.SubjectId == null
                                    && e.At == null
                                    && e.From.TimeOfDay >= roster.From && e.To.TimeOfDay <= roster.To).ToList();
                    do
                    {
                        var s = schedules.WithInvestiture(schedule).CopyTimeline(tsx);

                        s.Category = type;
                        s.TimeSheets.Add(new TimeDetail(category: ScheduleCategory.Timesheet)
                        {
                            GroupId = group.Id,
                            StaffId = grader.Id,
                            RoomId = time.Value.room.Id,
                            At = null,
                            From = time.Value.date.ToDateTime(roster.From),
                            To = time.Value.date.ToDateTime(roster.To),
                            Class = time.Value.classz,
                            Weekday = time.Value.date.DayOfWeek
                        });

                        await Repository.UpdateAsync(s, token);
                    }
                    while (schedule.TimeSheets.Count(e => e.StaffId != null || e.RoomId != null || e.StudentId != null || e.At != null) > 0);
                }

                Repository.DeferSave(!timesheets.Contains(schedule));
                timesheets.Add(schedule);
            }

            msg = GetMessage(type, group);

            plans.Add(new
            {
                group,
                discipline,
                activity,
                schedule = schedules.Title(group),
                message = msg
            });
        }

        Repository.DeferSave(false);
        await Repository.SaveAsync(token);

        var response = WebApp.Ok(R.Created).Payload(plans);
        return response;

        string GetMessage(ScheduleCategory category, Group group)
        {
            return category switch
            {
                ScheduleCategory.Plan => string.Format(R.Teaching_planning_for__0__is_complete, group.Digit),
                ScheduleCategory.Evaluation => string.Format(R.Evaluation_planning_for__0__is_complete, group.Digit),
                ScheduleCategory.Attendance => string.Format(R.Attendance_pattern_creation_for__0__is_complete, group.Digit),
                ScheduleCategory.Correction => $"Marking schedule creation for {group.Digit} is complete",
                _ => $"Scheduling of time for {group.Digit} is complete",
            };
        }

    }

    public async Task<IActionResult> IsRoomFree(
        [FromQuery] DayOfWeek[] weekDays, [FromQuery] Id? scheduleId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        var schedules = _repository.Of<Schedule>().WithTracking();

        var query = schedules.ConfigureForQuery(queryFilter);
        if (scheduleId != null)
            query = query.Where(e => e.Id != scheduleId);

        var response = WebApp.Data(schedules, query, request: _request);

        var channel = await query.ToListAsync(token);
        response.AddBindItems(channel.Any(e => e.TimeSheets
            .Any(ts => weekDays.Contains(ts.From.DayOfWeek))
        ));

        return response.Result();
    }

    public async Task<IActionResult> IsStaffFree(
        [FromQuery] DayOfWeek[] weekDays, [FromQuery] Id? scheduleId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        var schedules = _repository.Of<Schedule>().WithTracking();

        var query = schedules.ConfigureForQuery(queryFilter);
        if (scheduleId != null)
            query = query.Where(e => e.Id != scheduleId);

        var response = WebApp.Data(schedules, query, request: _request);

        var channel = await query.ToListAsync(token);
        response.AddBindItems(channel.Any(e => e.TimeSheets
            .Any(ts => weekDays.Contains(ts.From.DayOfWeek))
        ));

        return response.Result();
    }

    public async Task<IActionResult> IsGroupFree(
        [FromQuery] DayOfWeek[] weekDays, [FromQuery] Requirement forRequirement, [FromQuery] Id? scheduleId, [FromQuery] QueryFilter queryFilter,
        CancellationToken token)
    {
        var schedulesRepository = _repository.Of<Schedule>().WithTracking();

        var query = schedulesRepository.Include(e => e.Discipline).ThenInclude(e => e.Courses).ThenInclude(e => e.Group).ConfigureForQuery(queryFilter);
        if (scheduleId != null)
            query = query.Where(e => e.Id != scheduleId);

        var response = WebApp.Data(schedulesRepository, query, request: _request);

        var groupsRepository = _repository.Of<Group>();

        var group = await groupsRepository.FirstOrDefaultAsync(queryFilter.GroupId?._() ?? 0, token);
        var schedules = await query.ToListAsync(token);

        var schedule = schedules.FirstOrDefault(e => e.Discipline.Courses.Any(v => !v.DeletedOn.HasValue && v.GroupId == group!.Id));

        response.AddBindItems(schedule != null && weekDays.Any(e => schedule.TimeSheets.Select(v => v.From.DayOfWeek).Contains(e)));
        return response.Result();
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

    public IAsyncEnumerable<ScheduleEvent> ByAccount(
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        return _schedules.ByAccount(_account.Id, queryFilter, token);
    }

    public async Task<string> ScheduleTitle(Id groupId, CancellationToken token)
    {
        var e = await _repository.Of<Group>(true).FirstOrDefaultAsync(groupId._(), token);
        return string.Format(R.Plan_a_schedule_for__0_____1_, e?.Number, e?.Track?.Number);
    }

    public async Task<string> EvaluationTitle(Id groupId, CancellationToken token)
    {
        var e = await _repository.Of<Group>(true).FirstOrDefaultAsync(groupId._(), token);
        return string.Format(R.Plan_an_evaluation_for__0_____1_, e?.Number, e?.Track?.Number);
    }

    public async Task<string> AttendanceTitle(Id ownerId, CancellationToken token)
    {
        var e = await _repository.Of<Group>(true).FirstOrDefaultAsync(ownerId._(), token);
        return string.Format(R.Schedules__0_____1_, e?.Name, e?.Track?.Number);
    }

    public async Task<string> CorrectionTitle(Id ownerId, CancellationToken token)
    {
        var e = await _repository.Of<Group>(true).FirstOrDefaultAsync(ownerId._(), token);
        return string.Format(R.Schedules__0_____1_, e?.Name, e?.Track?.Number);
    }

    public async IAsyncEnumerable<TeachingModel> DisciplinesTeaching(
        [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var repository = _repository.Of<Schedule>(true)
            .Include(e => e.Discipline)
            .Include(e => e.Activity).ThenInclude(e => e.School).ThenInclude(e => e!.Levels)
            .Include(e => e.Teacher).ThenInclude(e => e!.User)
            .ConfigureForQuery(queryFilter);

        var schedules = await repository.ToListAsync(token);

        var teaching = schedules.Where(e => e != null && (e.Category == ScheduleCategory.Plan || e.Category == ScheduleCategory.Evaluation))
            .Select(e => new { schedule = new { e.Activity, e.Discipline }, groups = e.Discipline.Courses.Select(v => v.Group) })
            .SelectMany(e => e.groups, (e, group) => new { e.schedule, group })
            .ToList();

        var list = new Dictionary<long, TeachingModel>();
        foreach (var schedule in schedules)
        {
            var staff = schedule.Teacher ?? schedule.Graders.FirstOrDefault() ?? schedule.Supervisors.FirstOrDefault();
            if (staff == null)
            {
                staff = new Staff(null!);
                staff.NullEntity();
            }

            var name = staff.IsNull()
            ? null
            : $"{staff.User?.Legalname}";

            var key = staff.IsNull() ? 0 : staff.Id;

            var disciplines = teaching.FindAll(e => e.schedule.Discipline.Id == schedule.Discipline.Id);
            var groups = disciplines.Select(e => e.group).ToList();
            list[key] = new TeachingModel
            {
                Requirement = R.Disciplines,
                Title = $"{R.Disciplines}({name})",
                Activity = new ActivityModel(schedule.Activity),
                Discipline = new DisciplineModel(schedule.Discipline),
                Staff = new StaffModel(staff),
                Schedule = new ScheduleModel(schedule),
                ScheduleTitle = schedule.Title,
                AssociatedGroups = new ListModel<GroupModel>(groups.Select(e => new GroupModel(e)).OrderBy(e => e.Track!.Number)),
                Categories = Enum.GetNames<ScheduleCategory>(),
                KeyPath = $"BySchedule{staff.Id}"
            };

            yield return list[key];
        }
    }

    public async IAsyncEnumerable<TeachingModel> GroupsTeaching(
        [FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        var channel = await _repository.Of<Schedule>(true).Include(e => e.Discipline).Include(e => e.Activity).ThenInclude(e => e.School).ThenInclude(e => e.Levels).Include(e => e.Teacher)
            .ConfigureForQuery(queryFilter)
            .ToListAsync();

        var teaching = channel.Where(e => e != null && (e.Category == ScheduleCategory.Plan || e.Category == ScheduleCategory.Evaluation))
            .Select(e => new { schedule = new { e.Activity, e.Discipline }, groups = e.Discipline.Courses.Select(v => v.Group) })
            .SelectMany(e => e.groups, (e, group) => new { e.schedule, group })
            .ToList();

        foreach (var schedule in channel)
        {
            var group = schedule.Discipline!._().Courses.Where(e => !e.DeletedOn.HasValue).Select(e => e.Group)._()
                .FirstOrDefault(e => !e.DeletedOn.HasValue);
            if (schedule.Teacher.IsNull())
                continue;

            if (schedule.Discipline._().Courses.Any(v => !v.DeletedOn.HasValue && v.GroupId == group!.Id))
            {
                var staff = schedule.Teacher!;
                var name = staff.IsNull()
                ? null
                : $"{staff.User?.Legalname}";

                var key = group!.Id;

                var disciplines = teaching.FindAll(e => e.schedule.Discipline.Id == schedule.Discipline!.Id);
                var groups = disciplines.Select(e => e.group).ToList();
                yield return new TeachingModel
                {
                    Requirement = R.Groups,
                    Title = $"{R.Groups}({name})",
                    Activity = new ActivityModel(schedule.Activity),
                    Discipline = new DisciplineModel(schedule.Discipline),
                    Group = new GroupModel(group!),
                    Staff = new StaffModel(staff),
                    Schedule = new ScheduleModel(schedule),
                    AssociatedGroups = new ListModel<GroupModel>(groups.Select(e => new GroupModel(e)).OrderBy(e => e.Track!.Number)),
                    Categories = Enum.GetNames<ScheduleCategory>(),
                    KeyPath = $"ByGroup{group.Id}",
                };
            }
        }
    }
}
