/*
 * Turns schedules into calendar event view models, lists a group's activity schedules, and queries
 * attendance records. Event copies the schedule's fields, adds supervisor names to the description
 * and picks an owner label. It marks an event in progress today (in UTC) with a red foreground and
 * sets permission flags from the activity's flags and from whether the caller is a supervisor or
 * grader. IsPresent and Assiduity match attendance records by account, schedule and the calendar
 * day of the event date.
 */
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

using Humanizer;

public partial class SchedulesService : BaseAPI<Models.Schedules.Schedule,  SchedulesService>
{
    public ViewModels.Scheduling.ScheduleEvent Event( Models.Schedules.Schedule schedule,  DateTimeOffset scheduleDate, long? accountId, bool showStaff = false )
    {
        var value = new ViewModels.Scheduling.ScheduleEvent
        {
            Id = schedule.Id,
            TeacherId = schedule.TeacherId,
            Room = schedule.Room?.Name?.Titleize(),
            Link = schedule.Link,
            EventDate = scheduleDate.LocalDateTime,
            StartAt = schedule.RRule.StartAt.ToTimeSpan() ?? default,
            EndsAt = schedule.RRule.EndsAt.ToTimeSpan() ?? default,
            Foreground = nameof(System.Drawing.Color.White),
            Discipline = schedule.Discipline?.Name?.Titleize(),
            Color = schedule.Activity?.Color,
            Activity = schedule.Activity?.Name,
            Description = $"{schedule.Activity?.Name} - {schedule.Discipline?.Name}"
        };

        // With one supervisor the description gains a formatted "supervised by" line; with several
        // it gains a heading line and then the names.
        if(schedule.Supervisors.Any())
        {
            if(schedule.Supervisors.Count == 1)
                value.Description += Environment.NewLine + string.Format(ViewModels.Resources.R.Supervised_by__0_, schedule.Supervisors.First().Account?.FullName);
            else
            {
                value.Description += Environment.NewLine + ViewModels.Resources.R.Supervisors;
                value.Description += (Environment.NewLine + schedule.Supervisors.Select(e => e.Account.FullName).Humanize(Environment.NewLine));
            }
        }

        if(!showStaff)
            value.Owner = schedule.Teacher?.Account?.FullName;
        else
        {
            // When showStaff is set, the owner is the course group numbers rather than the
            // teacher's name; a null discipline fails both comparisons, leaving the owner null.
            if(schedule.Discipline?.Courses.Count < 2)
                value.Owner = schedule.Discipline?.Courses?.FirstOrDefault()?.Group?.Number;
            else if(schedule.Discipline?.Courses.Count > 1)
            {
                value.Owner = ViewModels.Resources.R.Common_courses_;
                // Each group number is followed by a space, so two courses numbered 3 and 7 give
                // the heading plus "3 7 " before the cut to 25 characters.
                foreach(var course in schedule.Discipline?.Courses ?? [])
                    value.Owner += course.Group.Number + " ";
            }

            value.Owner = value.Owner.Truncate(25);
        }

        value.Teacher = schedule.Teacher?.Account?.FullName;

        // The schedule date's own date is compared with today's UTC date; only today's events can
        // turn red. A 10:00–11:00 event seen at 10:30 UTC is red, because both bounds are
        // inclusive.
        if(scheduleDate.Date < DateTimeOffset.UtcNow.Date)
            value.Foreground = nameof(System.Drawing.Color.White);
        else if(scheduleDate.Date == DateTimeOffset.UtcNow.Date)
        {
            if(value.EndsAt < DateTimeOffset.UtcNow.TimeOfDay)
                value.Foreground = nameof(System.Drawing.Color.White);
            if(value.StartAt <= DateTimeOffset.UtcNow.TimeOfDay && value.EndsAt >= DateTimeOffset.UtcNow.TimeOfDay)
                value.Foreground = nameof(System.Drawing.Color.Red);
        }

        value.ActivityColor = value.Foreground;
        // Attendance is allowed by the activity flag or by the caller's account being among the
        // supervisors; grading works the same way with graders.
        value.CanTakenAttendance = schedule.Activity?.IsAttendanceTaken is true || schedule.Supervisors.Any(e => e.AccountId == accountId);
        value.CanGraded = schedule.Activity?.IsGraded is true || schedule.Graders.Any(e => e.AccountId == accountId);
        value.CanAssignSupervisor = schedule.Activity?.IsAttendanceTaken is true || schedule.Activity?.IsGraded  is true;
        value.CanAssignGrader = schedule.Activity?.IsGraded is true;
        value.CanAssignTeacher = schedule.Activity?.IsStaffRequired is true;

        return value;
    }

    /// <summary>
    /// For each course in the group, this yields schedules for that course's discipline that have
    /// an activity, so a discipline shared by two courses yields its schedules twice.
    /// </summary>
    public IEnumerable<Models.Schedules.Schedule> Exams( Models.Groups.Group group, ViewModels.QueryFilter queryFilter ) 
        => group.Courses.SelectMany(e => Schedules().Where(s => s.DisciplineId == e.DisciplineId && s.ActivityId != null));

    /// <summary>
    /// Only records marked present count, and a null date is compared as the default date value.
    /// </summary>
    public Task<bool> IsPresent( long? accountId, long? scheduleId, DateTimeOffset? date,  CancellationToken token)
    {
        return _repository.Of<Models.Examinations.Assiduity>().AnyAsync
            (e => e.AccountId == accountId  && e.ScheduleId == scheduleId && e.EventDate!.Value.Date == date.GetValueOrDefault().Date && e.IsPresent, token);
    }
    
    /// <summary>
    /// FirstAsync throws when no record matches.
    /// </summary>
    public Task<Models.Examinations.Assiduity> Assiduity( long? accountId, long? scheduleId, DateTimeOffset? scheduleDate, CancellationToken token )
        => _repository.Of<Models.Examinations.Assiduity>().Where(e => e.AccountId == accountId && e.ScheduleId == scheduleId && e.EventDate!.Value.Date == scheduleDate.GetValueOrDefault().Date).FirstAsync(token);
}
