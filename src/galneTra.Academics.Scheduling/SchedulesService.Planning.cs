/*
 * Plans a timetable preview for one group and streams each planned session as it is produced. It
 * loads the group with its track and school and trims the form's date range to whole days, writing
 * the trimmed values back into the form. It then sets up a TimetablePlanner whose room and teacher
 * checks query existing schedules. Next it registers the classes, rooms and teachers picked in the
 * form, or school and organization defaults when none are picked. Each session the planner builds
 * is mapped to a display-only ScheduleEvent keyed by its raw ids.
 */
using galneTra.Academics.Calendar;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using Humanizer;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService
    : BaseAPI<Models.Schedules.Schedule, SchedulesService>
{
    /// <summary>
    /// Results are yielded lazily while the planner's Build sequence runs, so no session is
    /// computed until the caller enumerates, and cancelling the token stops the repository queries
    /// between steps.
    /// </summary>
    public async IAsyncEnumerable<(
        (long discipline,
        long?teacher,
        long activity,
        long? room) key,
        ScheduleEvent appointment)
        > PlanSchedulingAsync
        //------------------------------------------------------
        (GenerateScheduleForm form,
        CancellationToken token = default)
    {
        var group = await _repository
            .Of<Group>(true)
            .Include(e => e.Track)
            .ThenInclude(e => e.School)
            .FirstAsync(form.GroupId, token);

        // A missing StartOn falls back to the default DateTime, and a start of 14:30 becomes
        // midnight of that day; EndsOn is pushed to the end of its day so that the last day can
        // still hold sessions.
        form.StartOn = form.StartOn.GetValueOrDefault().Date;
        form.EndsOn = form.EndsOn.GetValueOrDefault().Date.EndOfDay();
        var weekDays =  form.WeekDays.ToArray();
        
        var query = new SearchFilter(form.StartOn, form.EndsOn);
        
        // Day hours (8:00 to 18:00) and the 12:00 to 14:00 break are fixed here; only the weekdays
        // and the date range come from the form.
        var timetable = _factory.New<TimetablePlanner>()
            .StartOfDay(new TimeOnly(8, 0))
            .EndOfDay(new TimeOnly(18, 0))
            .Weekdays(weekDays) 
            .BreakTimes(
            (new TimeOnly(12, 0), new TimeOnly(14, 0))
            ).During(form.StartOn, form.EndsOn);

        // with things to exclude; teacher, and rooms
        var scheduler = timetable.IsRoomFree(async session =>
        {
            // A clash needs an existing schedule in the same room that lists the session's weekday
            // and whose time range strictly overlaps it. A schedule ending at 10:00 therefore does
            // not block a session starting at 10:00.
            var appointmentExists = await _repository
                .Of<Models.Schedules.Schedule>(true)
                .Between(session.Date, session.Date)
                .AnyAsync(e => e.RoomId == session.RoomId && e.RRule!.ByDay!.Any(d => d == session.Date.DayOfWeek)
                    && e.RRule.StartAt < session.EndsAt && e.RRule.EndsAt > session.StartAt, token);

            // The room is free (true) unless an existing appointment is found and the room id is
            // present and non-zero.
            return !(appointmentExists && session.RoomId.HasValue && session.RoomId != 0);
        });
        scheduler = scheduler.IsTeacherFree(async session =>
        {
            // Uses the same overlap rule as the room check, applied to the teacher. A session with
            // no teacher, or teacher id 0, always counts as free.
            var appointmentExists = await _repository
                .Of<Models.Schedules.Schedule>(true)
                .Between(session.Date, session.Date)
                .AnyAsync(e => e.TeacherId == session.TeacherId && e.RRule!.ByDay!.Any(d => d == session.Date.DayOfWeek)
                    && e.RRule.StartAt < session.EndsAt && e.RRule.EndsAt > session.StartAt, token);

            return !(appointmentExists && session.TeacherId.HasValue && session.TeacherId != 0);
        });
        
        // These four arrays serve as lookup tables for turning planner ids back into names in the
        // output loop. Activities and disciplines also supply the fallback id lists for rooms and
        // teachers that declare none.
        var activities = await _repository
            .Of<Activity>(true)
            .Where(e => e.SchoolId == group.Track!.SchoolId)
            .ToArrayAsync(token);
        
        var disciplines = await _repository
            .Of<Discipline>(true)
            .Where(e => e.Courses.Any(
                c => c.GroupId == group.Id))
            .ToArrayAsync(token);
        
        var teachers = await _repository
            .Of<Platform.Models.Hr.Staff>(true)
            .Where(e => e.OrganizationId == group
                .Track!.School!.OrganizationId)
            .ToArrayAsync(token);

        var rooms = await _repository
            .Of<Room>(true)
            .Where(e => e.Building!.SchoolId == group.Track!.SchoolId)
            .ToArrayAsync(token);

        // Only the key of each form class tuple is used. When the form names no classes, every
        // class of the group is planned instead.
        var plannedClasses = new HashSet<Class>();
        foreach (var (classKey, _, _, _) in form.Classes)
        {
            var @class = await _repository.Of<Class>(true)
                .FirstAsync(classKey, token);
            
            plannedClasses.Add(@class);
        }

        if(plannedClasses.IsEmpty())
        {
            var classes = await _repository.Of<Class>(true)
                .Where(e => e.GroupId == group.Id)
                .ToListAsync(token);
            
            plannedClasses = [.. classes];
        }

        foreach (var plannedClass in plannedClasses)
        {
            // Each class becomes one discipline entry for its activity. Its daily cap comes from
            // MaxDaily and its weekly cap from TotalTime.
            scheduler.AddDiscipline([(
                    plannedClass.DisciplineId,
                    plannedClass.ActivityId, 
                    option =>
                    {
                        // An empty session length (the desktop sends 0 for an empty field, the demo data none) takes
                        // the planner's default: a zero-length session never filled the day and the preview never ended.
                        option.MaxSessionDuration = plannedClass.SessionDuration > TimeSpan.Zero ? plannedClass.SessionDuration : null;
                        option.MaxNumberOfHourPerDay = plannedClass.MaxDaily;
                        option.MaxNumberOfHourPerWeek = plannedClass.TotalTime;
                        option.TimePreference = plannedClass.TimePreference;
                        option.Priority = plannedClass.Priority;
                    })]);
        }

        // Rooms are loaded with their Activities so that the capability list below can be built
        // without further queries.
        var plannedRooms = new HashSet<Room>();
        foreach (var (roomKey, _, _, _) in form.Rooms)
        {
            var room = await _repository.Of<Room>(true)
                .Include(e => e.Activities)
                .FirstAsync(roomKey, token);
            
            plannedRooms.Add(room);
        }

        if(plannedRooms.IsEmpty())
        {
            // Without picked rooms, the school's rooms are used, capped at 100 results.
            var schoolRooms = await _repository.Of<Room>(true)
                .Include(e => e.Activities)
                .Where(e => e.Building!.SchoolId == group.Track!.SchoolId)
                .Take(100).ToListAsync(token);

            plannedRooms = [.. schoolRooms];
        }

        foreach (var room in plannedRooms)
        {
            // A room with no linked activities is offered to every activity of the school, not to
            // none.
            var roomActivityIds = room.Activities.Select(e => e.Id).ToArray();
            scheduler.AddRoom([(
                    room.Id, roomActivityIds.IsEmpty() 
                    ? [.. activities.Select(e => e.Id)] 
                    : roomActivityIds, null)]);
        }

        var plannedTeachers = new HashSet<Platform.Models.Hr.Staff>();
        foreach (var (teacherKey, _, _, _) in form.Teachers)
        {
            var teacher = await _repository.Of<Platform.Models.Hr.Staff>(true)
                .FirstAsync(teacherKey, token);
            
            plannedTeachers.Add(teacher);
        }

        // Without picked teachers, staff of the school's organization are used, capped at 100
        // results.
        if(plannedTeachers.IsEmpty())
        {
            var organizationStaff = await _repository
                .Of<Platform.Models.Hr.Staff>(true)
                .Where(e => e.OrganizationId == group
                    .Track!.School!.OrganizationId)
                .Take(100)
                .ToListAsync(token);

            plannedTeachers = [.. organizationStaff];
        }

        foreach (var teacher in plannedTeachers)
        {
            // Runs one query per teacher to find the disciplines the teacher is listed as a
            // specialist for. If the list is empty, the teacher may be given any discipline of the
            // group.
            var teacherDisciplineIds = await _repository
                .Of<Discipline>(true)
                .Include(e => e.Courses)
                .Where(e => e.Specialists
                    .Any(s => s.Id == teacher.Id))
                .Select(e => e.Id)
                .ToArrayAsync(token);
            
            scheduler.AddTeacher([(
                    teacher.Id, teacherDisciplineIds.IsEmpty()
                    ? [.. disciplines.Select(e => e.Id)] 
                    : teacherDisciplineIds, null)]);
        }

        // The ids from the planner are looked up in the preloaded arrays. A missing match gives
        // null, which the null-conditional accesses below turn into null display fields.
        await foreach (var (disciplineId, teacherId, activityId, roomId,
            dateOn, timeFrom, timeTo) in scheduler.Build())
        {
            var discipline = disciplines
                .FirstOrDefault(e => e.Id == disciplineId);
            
            var activity = 
                activities.FirstOrDefault(e => e.Id == activityId);
            
            var teacher = teachers.FirstOrDefault(
                e => e.Id == teacherId);

            var room = rooms.FirstOrDefault(
                e => e.Id == roomId);
            
            // Owner is cut to 25 characters of the teacher's full name. Foreground starts as White
            // for every slot.
            var slot = new ScheduleEvent()
            {
                Room = room?.Name?.Titleize(),
                Owner = teacher?.Account?.FullName.Truncate(25),
                ActivityColor = activity?.Color,
                EventDate = dateOn.LocalDateTime,
                StartAt = timeFrom.ToTimeSpan(),
                EndsAt = timeTo.ToTimeSpan(),
                Foreground = "White",
                //--------------------------------------------
                Discipline = discipline?.Name?.Titleize(),
                Color = activity?.Color,
                Activity = activity?.Name?.Titleize()
            };

            // Only a slot dated today can change colour, and these checks compare against UTC. At
            // 10:30 UTC, a slot from 10:00 to 11:00 today becomes Red because it is in progress;
            // past and future slots stay White.
            if (dateOn.Date < DateTimeOffset.UtcNow.Date)
                slot.Foreground = "White";
            else if (dateOn.Date == DateTimeOffset.UtcNow.Date)
            {
                if (slot.EndsAt < DateTimeOffset.UtcNow.TimeOfDay)
                    slot.Foreground = "White";
                
                if (slot.StartAt <= DateTimeOffset.UtcNow.TimeOfDay
                    && slot.EndsAt >= DateTimeOffset.UtcNow.TimeOfDay)
                    slot.Foreground = "Red";
            }

            // This overwrites the activity colour set above with the foreground, so the activity
            // colour survives only in Color.
            slot.ActivityColor = slot.Foreground;
                
            // because its not save
            slot.CanTakenAttendance = false;
            slot.CanGraded = false;
            slot.CanAssignSupervisor = false;
            slot.CanAssignGrader = false;
            slot.CanAssignTeacher = false;

            // The key carries the raw ids next to the slot, since the slot itself holds only
            // display names and colours.
            yield return ((disciplineId, teacherId, activityId, roomId), slot);
        }
    }
}
