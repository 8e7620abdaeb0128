/*
 * Builds one date-ordered timetable for an account over a search window. It merges schedules of
 * disciplines the account studies with schedules the account teaches. Accepted enrollments whose
 * campaign overlaps the window give discipline ids. Those ids drive the first schedule query, and
 * the teacher's own schedules form the second. Both lists are merged, expanded into events, sorted
 * and yielded with every action permission cleared.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Standard.Models.Shared.Enums;
using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService
    : BaseAPI<Schedule, SchedulesService>
{
    public async IAsyncEnumerable<ScheduleEvent> FullView(long accountId, SearchFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        // A campaign qualifies when it lies inside the window, or when the window's start or end
        // falls inside it. This stays a deferred query and is composed into the discipline id
        // query below.
        var enrollments = _repository
            .Of<Enrollment>()
            .Where(e => e.Student.AccountId == accountId && e.Status == EnrollmentStatus.Accepted
                && (queryFilter.StartOn <= e.Campaign.StartOn && e.Campaign.EndsOn <= queryFilter.EndsOn
                    || e.Campaign.StartOn < queryFilter.StartOn && queryFilter.StartOn < e.Campaign.EndsOn
                    || e.Campaign.StartOn < queryFilter.EndsOn && queryFilter.EndsOn < e.Campaign.EndsOn));

        // Ids come from the enrollment's own courses plus its group's compulsory courses. A course
        // or group deleted after the window ends still counts. Concat may repeat ids, which
        // Contains tolerates.
        var disciplineIds = enrollments
            .SelectMany(e => e.Courses.Where(v => (v.DeletedOn == null || v.DeletedOn > queryFilter.EndsOn) && (v.Group.DeletedOn == null || v.Group.DeletedOn > queryFilter.EndsOn)).Select(v => v.DisciplineId))
            .Concat(enrollments
                .SelectMany(e => e.Group.Courses.Where(v => v.Requirement == Requirement.Compulsory && (v.DeletedOn == null || v.DeletedOn > queryFilter.EndsOn) && (v.Group.DeletedOn == null || v.Group.DeletedOn > queryFilter.EndsOn)).Select(v => v.DisciplineId)));

        var disciplineSchedules = await _repository
            .Of<Schedule>()
            .Include(e => e.Activity)
            .Include(e => e.Discipline)
            .Include(e => e.Room)
            .Include(e => e.Teacher)
            .ThenInclude(e => e.Account)
            .Where(e => e.DisciplineId.HasValue && disciplineIds.Contains(e.DisciplineId.Value))
            .Between(queryFilter.StartOn, queryFilter.EndsOn)
            .ToListAsync(token);

        // Unlike the student query, this requires a course and group with no deletion at all,
        // whatever the window.
        var teacherSchedules = await _repository
            .Of<Schedule>()
            .Include(e => e.Activity)
            .Include(e => e.Discipline)
            .Include(e => e.Room)
            .Include(e => e.Teacher)
            .ThenInclude(e => e.Account)
            .Where(e => e.Teacher.AccountId == accountId && e.Discipline.Courses.Any(v => v.DeletedOn == null && v.Group.DeletedOn == null))
            .BetweenAsync(queryFilter, token);

        // Distinct drops a schedule found by both queries. Sorting consumes the whole sequence
        // before the first event is yielded. The with expression copies each event, turning off
        // six permissions.
        foreach (var scheduleEvent in disciplineSchedules.Concat(teacherSchedules).Distinct().SelectMany(e => ToScheduleEvents(e, queryFilter, accountId)).OrderBy(e => e.EventDate).ThenBy(e => e.StartAt))
            yield return scheduleEvent with { 
                CanTakenAttendance = false
                , CanGraded = false
                , CanAssignSupervisor = false
                , CanAssignGrader = false
                , CanAssignTeacher = false
                , CanSendSms = false
            };
    }
}
