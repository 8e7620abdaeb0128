using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels;
using galneTra.Academics.Models;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService
{
    /// <summary>
    /// The schedules that are not deleted, narrowed by each id the filter holds (schedule, discipline, room,
    /// teacher, group, student) and to the ones whose recurrence overlaps the filter's dates.
    /// </summary>
    public IQueryable<Schedule> Schedules(QueryFilter? queryFilter = null)
    {
        // Written as !HasValue: "DeletedOn == null" beside the model's own DeletedOn filter made EF Core compile WHERE 0.
        var query = _repository.Of<Schedule>(true).Include(e => e.Assiduities).Where(e => !e.DeletedOn.HasValue);
        if (queryFilter is null)
            return query;

        long? scheduleId = queryFilter.ScheduleId, disciplineId = queryFilter.DisciplineId, roomId = queryFilter.RoomId,
            staffId = queryFilter.StaffId, groupId = queryFilter.GroupId, studentId = queryFilter.StudentId;
        var startOn = queryFilter.StartOn;
        var endsOn = queryFilter.EndsOn;

        if (scheduleId.HasValue) query = query.Where(e => e.Id == scheduleId);
        if (disciplineId.HasValue) query = query.Where(e => e.DisciplineId == disciplineId);
        if (roomId.HasValue) query = query.Where(e => e.RoomId == roomId);
        if (staffId.HasValue) query = query.Where(e => e.TeacherId == staffId);
        if (groupId.HasValue)
            query = query.Where(e => e.Discipline!.Courses.Any(c => c.DeletedOn == null && c.GroupId == groupId));
        if (studentId.HasValue)
            query = query.Where(e => e.Discipline!.Courses.Any(c => c.DeletedOn == null && c.Group.Enrollments.Any(n => n.StudentId == studentId)));
        if (endsOn.HasValue) query = query.Where(e => e.RRule!.StartOn == null || e.RRule.StartOn <= endsOn);
        if (startOn.HasValue) query = query.Where(e => e.RRule!.EndsOn == null || e.RRule.EndsOn >= startOn);
        return query;
    }

    /// <summary>
    /// One event per occurrence of the schedule within the filter's dates.
    /// </summary>
    private IEnumerable<ScheduleEvent> ToScheduleEvents(Schedule schedule, SearchFilter? queryFilter, long? accountId) =>
        schedule.RRule.Occurrences(queryFilter).Select(o => Event(schedule, o, accountId));

    /// <summary>
    /// The schedules of the filter's discipline (see <see cref="Schedules"/>).
    /// </summary>
    public IQueryable<Schedule> DisciplineSchedules(QueryFilter queryFilter) => Schedules(queryFilter);

    /// <summary>
    /// The attendance rate over the filter's discipline schedules; 0 when there are none.
    /// </summary>
    public async Task<double> DisciplineAttendanceRate(QueryFilter queryFilter, CancellationToken token)
    {
        var schedules = await DisciplineSchedules(queryFilter).ToListAsync(token);
        return schedules.Count == 0 ? 0 : await AttendanceRate(schedules, queryFilter, token);
    }

    /// <summary>
    /// The attendance rate of the filter's account over the filter's discipline schedules: its absences over the
    /// occurrences (one expected attendance each, where <see cref="AttendanceRate"/> counts every enrolled student).
    /// </summary>
    public async Task<double> StudentDisciplineAttendanceRate(QueryFilter queryFilter, CancellationToken token)
    {
        var schedules = await DisciplineSchedules(queryFilter).ToListAsync(token);
        var occurrenceCount = schedules.Sum(e => e.RRule.Occurrences(queryFilter).Count());
        var absentCount = schedules.Sum(e => e.Absents(queryFilter).Count());
        return absentCount == 0 || occurrenceCount == 0 ? 0 : (absentCount * 100) / occurrenceCount;
    }

    /// <summary>
    /// The tardiness rate of the filter's account on the same basis: its unexcused late arrivals over the occurrences.
    /// </summary>
    public async Task<double> StudentDisciplineTardinessRate(QueryFilter queryFilter, CancellationToken token)
    {
        var schedules = await DisciplineSchedules(queryFilter).ToListAsync(token);
        var occurrenceCount = schedules.Sum(e => e.RRule.Occurrences(queryFilter).Count());
        var lateCount = schedules.Sum(e => e.Tardiness(queryFilter).Count());
        return lateCount == 0 || occurrenceCount == 0 ? 0 : (lateCount * 100) / occurrenceCount;
    }
}
