/*
 * Turns a class's courses and sessions into planned recurring schedules, and answers queries over
 * stored schedules: exams, per-teacher and per-student calendar events, availability of rooms,
 * staff and groups, and attendance summaries. Timetabling runs GetPlanInputs into the planner
 * service, then checks every planned slot with IsRoomFree and IsStaffFree before anything is
 * returned. Event queries expand each schedule's recurrence rule into dated occurrences and map
 * each one through Event. Event fills a schedule's navigation properties from the shared groups,
 * disciplines, teachers and rooms lookups before building the view. The attendance methods use the
 * shared daylight-saving and standard time ranges to label the period an occurrence falls in.
 */
using galneTra.Academics.Calendar;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Academics.Calendar.TimetablePlanner;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Id = galneTra.Platform.Standard.Models.Identifier.Id;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
{
    /// <summary>
    /// Builds one planner input per course of the class's group that has a session belonging to
    /// this class, and skips courses with no such session. Each input pairs that session with a
    /// fresh array of the class's educational objectives.
    /// </summary>
    private IEnumerable<Scheduling.PlanInput> GetPlanInputs(Class @class)
    {
        // Returns the first session of the course attached to this class, or null when the course
        // has none; the query below calls it twice per course.
        Session? Session(Course course) =>
            course.Sessions.FirstOrDefault(session => session.ClassId == @class.Id);
        return
            from Course co in @class.Group.Courses
            where co.Sessions.Any(session => session.ClassId == @class.Id)
            where Session(co) != null
            select new Scheduling.PlanInput(Session(co)!, @class.EducationalObjectives.ToArray());
    }
    
    /// <summary>
    /// Produces schedules only when every planned slot is free; a single conflicting room or
    /// teacher makes the whole call return an empty list. So an empty result means either the
    /// planner placed nothing or some slot clashed. Stored schedules of the class's own group are
    /// excluded from the clash checks, so re-planning a group does not collide with its previous
    /// timetable.
    /// </summary>
    public async Task<List<Schedule>> GetSchedules(Class @class, DayOfWeek[] weekDays, QueryFilter queryFilter,
        CancellationToken token = default)
    {
        var group = @class.Group;

        // Copies queryFilter with the slot's day and hours, leaving the caller's filter unchanged
        // for the next slot; a missing room id is checked as room 0.
        async Task<bool> DoesTheSlotHaveFreeRooms((long? RoomId, DateTimeOffset Day, TimeOnly StartsAt, TimeOnly EndsAt) slot)
        {
            var schedule = queryFilter with
            {
                StartOn = slot.Day.At(slot.StartsAt),
                EndsOn = slot.Day.At(slot.EndsAt),
                StartAt = slot.StartsAt,
                EndsAt = slot.EndsAt
            };
            // Passes null as the excluded schedule and the class's group as the excluded group;
            // the slot counts as free only when IsOk reports success on the action result.
            var result = await IsRoomFree(slot.RoomId.GetValueOrDefault(), weekDays, null, group.Id, schedule, token);
            return result.IsOk();
        }

        // Mirror of the room check for one teacher of the session; a missing teacher id is checked
        // as staff 0.
        async Task<bool> DoesTheSlotHaveFreeTeachers((long? TeacherId, DateTimeOffset Day, TimeOnly StartsAt, TimeOnly EndsAt) slot)
        {
            var schedule = queryFilter with
            {
                StartOn = slot.Day.At(slot.StartsAt),
                EndsOn = slot.Day.At(slot.EndsAt),
                StartAt = slot.StartsAt,
                EndsAt = slot.EndsAt
            };
            var result = await IsStaffFree(slot.TeacherId.GetValueOrDefault(), weekDays, null, group.Id, schedule, token);
            return result.IsOk();
        }

        var inputs = new List<Scheduling.PlanInput>();

        // Runs from 0 up to and including the highest semester number and appends the same inputs
        // on each pass; with semesters numbered 1 to 3 it runs four times. Max throws when the
        // class has no semesters.
        for (var i = 0; i <= @class.Semesters.Max(s => s.Number); i++)
            inputs.AddRange(GetPlanInputs(@class));

        // Limits on session length, hours per day and hours per week, the time preference and the
        // priority all come from the class.
        var ts = await plannerService.ComputeTimetable(inputs, weekDays, option =>
        {
            option.MaxSessionDuration = @class.SessionDuration;
            option.MaxNumberOfHourPerDay = @class.MaxDaily;
            option.MaxNumberOfHourPerWeek = @class.TotalTime;
            option.TimePreference = @class.TimePreference;
            option.Priority = @class.Priority;
        }, token);
        
        var result = new List<Schedule>();
        // Plan and Input are read with the same index, so the planner must return its inputs
        // aligned one to one with the planned slots.
        for (var i = 0; i < ts.Plan.Count; i++)
        {
            var input = ts!.Input[i];
            var slot = ts!.Plan[i]; 
            var schedule = input.Session.BuildSchedule();
            schedule.RRule = slot.BuildRecurrence();
            // Each room of the session must be free in the slot, and any busy room aborts the
            // whole computation.
            foreach (var room in input.Session.Rooms)
                if(!await DoesTheSlotHaveFreeRooms((room.RoomId, slot.StartsOn, slot.StartsAt, slot.EndsAt)))
                    return [];
            foreach (var teacher in input.Session.Teachers)
                if(!await DoesTheSlotHaveFreeTeachers((teacher.TeacherId, slot.StartsOn, slot.StartsAt, slot.EndsAt)))
                    return [];
            result.Add(schedule);
        }
        return result;
    }
    
    /// <summary>
    /// Removes every schedule whose ClassId matches in a single save and answers 204 even when
    /// nothing matched.
    /// </summary>
    public async Task<IActionResult> DeleteSchedules(Class @class, CancellationToken token = default)
    {
        var set = Set.Where(s => s.ClassId == @class.Id);
        Set.RemoveRange(set);
        await SaveChangesAsync(token);
        return NoContent();
    }
    
    /// <summary>
    /// Keeps exam schedules of the filter's discipline; start and end must match exactly when
    /// given, and text is a substring match only when non-blank. The query is returned unexecuted
    /// and runs against the store each time it is enumerated.
    /// </summary>
    public IEnumerable<Schedule> Exams(SearchFilter filter)
    {
        var ams =
            from Schedule schedule in Set
            where schedule.IsForExam
            where schedule.DisciplineId == filter.DisciplineId
            where !filter.StartOn.HasValue || schedule.RRule.StartOn == filter.StartOn
            where !filter.EndsOn.HasValue || schedule.RRule.EndsOn == filter.EndsOn
            where filter.Text.IsBlank() || schedule.Text.Contains(filter.Text!)
            select schedule;

        return ams;
    }

    /// <summary>
    /// Overrides the filter's discipline with the given one on a copy and delegates to the
    /// single-filter overload.
    /// </summary>
    public IEnumerable<Schedule> Exams(Id disciplineId, SearchFilter filter)
    {
        filter = filter with { DisciplineId = disciplineId };
        var exams = Exams(filter);
        return exams;
    }

    /// <summary>
    /// Concatenates the exams of each course's discipline in the group; a discipline taught by two
    /// courses contributes its exams twice.
    /// </summary>
    public IEnumerable<Schedule> Exams(Group group, QueryFilter queryFilter)
    {
        var ams =
            from Course course in @group.Courses
            from Schedule schedule in Exams(course.Discipline.Id, queryFilter)
            select schedule;

        return ams;
    }

    /// <summary>
    /// Expands each exam of the group into its occurrences within the filter and adds the first
    /// timetable entry for the exam's start date and rooms. That entry supplies ClassroomId, which
    /// stays null when the exam has no start date or no entry matches. Because the lookup follows
    /// the date clause, it is repeated for every occurrence of the same exam.
    /// </summary>
    public IEnumerable<EventOccurrence> ExamsOccurrences(Group group, QueryFilter filter) =>
        
        from Schedule exam in Exams(@group, filter)
        from DateTimeOffset date in exam.RRule.Occurrences(filter)
        let roomIds = exam.Rooms.Select(room => room.Id).ToArray()
        let timeTable = exam.RRule.StartOn.HasValue ?
            TimeTable.Select(exam.RRule.StartOn.Value.Date, roomIds).FirstOrDefault() : null
        select new EventOccurrence(date, date.Date, exam.RRule.StartAt)
        {
            // The group id comes from the argument rather than from the exam record.
            GroupId = @group.Id,
            DisciplineId = exam.DisciplineId,
            ActivityId = exam.ActivityId,
            TeacherId = exam.TeacherId,
            RoomId = exam.RoomId,
            ClassroomId = timeTable?.ClassroomId,
            Description = exam.Text
        };

    /// <summary>
    /// Walks every stored schedule and relies on the recurrence rule's Occurrences to apply the
    /// filter to its dates.
    /// </summary>
    public IEnumerable<ScheduleEvent> Occurrences(SearchFilter filter)
    {
        var occurrences =
            from Schedule schedule in Set
            from DateTimeOffset dateTime in schedule.RRule.Occurrences(filter)
            select Event(schedule, dateTime);
        return occurrences;
    }
    
    /// <summary>
    /// Narrows the filter to the course's discipline on a copy; the schedules themselves are not
    /// prefiltered here.
    /// </summary>
    public IEnumerable<ScheduleEvent> Occurrences(Course schedulable, SearchFilter filter)
    {
        var filterX = filter with
        {
            DisciplineId = schedulable.Discipline.Id
        };
        return
            from Schedule schedule in Set
            from DateTimeOffset dateTime in schedule.RRule.Occurrences(filterX)
            select Event(schedule, dateTime);
    }
    
    /// <summary>
    /// Produces editable events for every schedule, each stamped with the given account as the
    /// staff account.
    /// </summary>
    public IEnumerable<ScheduleEvent> TeacherEvents(long accountId, QueryFilter queryFilter)
    {
        var occurrences =
            from Schedule schedule in Set
            from DateTimeOffset dateTime in schedule.RRule.Occurrences(queryFilter)
            select Event(schedule, dateTime, accountId, editable: true);  
        return occurrences;
    }
    
    /// <summary>
    /// The group must be non-null despite its annotation, because its courses are dereferenced
    /// directly. Each course runs TeacherEvents with its own discipline, and the results are
    /// concatenated; a group without courses yields an empty sequence.
    /// </summary>
    public IEnumerable<ScheduleEvent> TeacherEvents(long accountId, Group? group, QueryFilter queryFilter)
    {
        var all =
            from Course cr in @group.Courses
            select TeacherEvents(accountId, queryFilter with { DisciplineId = cr.Discipline.Id })
           ;

        return all.Aggregate(Enumerable.Empty<ScheduleEvent>(), (a, b) => a.Concat(b));
    }
    
    /// <summary>
    /// Resolves the teacher record for the account through CheckPoint and keeps only that teacher's
    /// schedules. The resulting events are read-only because editable keeps its false default.
    /// </summary>
    public IEnumerable<ScheduleEvent> TeacherSchedule(long accountId, SearchFilter filter)
    {
        var staff = CheckPoint(
            teachersService.Set.FirstOrDefault(staff => staff.AccountId == accountId)
            , nameof(Teacher));

        var schedule =
            from Schedule item in Set
            where item.TeacherId == staff!.Id
            from DateTimeOffset dateTime in item.RRule.Occurrences(filter)
            select Event(item, dateTime, accountId);

        return schedule;
    }
    
    /// <summary>
    /// Same per-course concatenation as the group overload of TeacherEvents, but over the teacher's
    /// own schedules only.
    /// </summary>
    public IEnumerable<ScheduleEvent> TeacherSchedule(long accountId, Group? group, SearchFilter filter)
    {
        var all =
            from Course cr in @group.Courses
            from ScheduleEvent schedule in TeacherSchedule(accountId, filter with { DisciplineId = cr.Discipline.Id })
            select schedule;
        return all;
    }

    /// <summary>
    /// Resolves the student for the account and shows every schedule of the student's group, with
    /// the student's account as the event's staff account.
    /// </summary>
    public IEnumerable<ScheduleEvent> StudentEvents(long accountId, QueryFilter queryFilter)
    {
        var student = CheckPoint(
            studentsRepo.Set.FirstOrDefault(staff => staff.AccountId == accountId)
            , nameof(Student));

        var occurrences =
            from Schedule schedule in Set
            where schedule.GroupId == student.GroupId
            from DateTimeOffset dateTime in schedule.RRule.Occurrences(queryFilter)
            select Event(schedule, dateTime, student!.AccountId);
        return occurrences;
    }

    /// <summary>
    /// Mutates the passed schedule by attaching cached group, discipline, teacher and room objects
    /// when their ids are found in the lookups. Ids missing from a lookup leave the existing
    /// navigation value as it is. The recurrence rule's StartAt and EndsAt must be set, otherwise
    /// reading .Value throws.
    /// </summary>
    public ScheduleEvent? Event(Schedule schedule, DateTimeOffset dateTime, long? accountId = null, bool editable = false)
    {
        if (schedule.GroupId.HasValue && groups.TryGetValue(schedule.GroupId.Value, out var group))
            schedule.Group = group;
        if (schedule.DisciplineId.HasValue && disciplines.TryGetValue(schedule.DisciplineId.Value, out var discipline))
            schedule.Discipline = discipline;
        if (schedule.TeacherId.HasValue && teachers.TryGetValue(schedule.TeacherId.Value, out var teacher))
            schedule.Teacher = teacher;
        if (schedule.RoomId.HasValue && rooms.TryGetValue(schedule.RoomId.Value, out var room))
            schedule.Room = room;

        // A version 7 Guid gives each event a fresh time-ordered id, so the same occurrence gets a
        // different id on every call. End is the occurrence plus the rule's length: with StartAt
        // 09:00 and EndsAt 10:30, an occurrence at 09:00 ends at 10:30. An explicit accountId
        // takes precedence over the teacher's own account.
        var result = new ScheduleEvent(Guid.CreateVersion7(), dateTime.Date, schedule.RRule.StartAt!.Value) 
        {
            ScheduleId = schedule.Id,
            Editable = editable,
            Title = schedule.ToString(),
            GroupId = schedule.Group?.Id,
            Group = schedule.Group?.Code,
            DisciplineId = schedule.Discipline?.Id,
            Discipline = schedule.Discipline?.ToString(),
            TeacherId = schedule.Teacher?.Id,
            Teacher = schedule.Teacher?.ToString(),
            StaffAccountId = accountId ?? schedule.Teacher?.AccountId,
            RoomId = schedule.Room?.Id,
            Room = schedule.Room?.ToString(),
            ActivityId = schedule.ActivityId,
            Activity = schedule.Activity?.ToString(),
            Description = $"{schedule.Activity} {schedule.Classroom}",
            Start = dateTime,
            End = dateTime.Add(schedule.RRule.EndsAt!.Value - schedule.RRule.StartAt!.Value)
        };
        return result;
    }

    /// <summary>
    /// Loads the room's currently active schedules, meaning started, not yet ended, and with a
    /// start time before the end time. The excluded schedule and group are left out. Occupancy is
    /// judged by weekday alone, whatever the hours. The room is reported free when some day from 1
    /// January of next year on has a weekday in weekDays that no loaded schedule's ByDay contains.
    /// With weekDays Monday and Wednesday and only Monday booked, the first Wednesday qualifies and
    /// the answer is 200.
    /// </summary>
    public async Task<IActionResult> IsRoomFree(long roomId, DayOfWeek[] weekDays, long? excludeScheduleId, long? excludeGroupId,
       SearchFilter filter, CancellationToken token = default)
    {
        var schedule =
            from Schedule s in Set
            where excludeScheduleId == null || s.Id != excludeScheduleId
            where excludeGroupId == null || s.GroupId != excludeGroupId
            where s.RoomId == roomId
            where s.RRule.StartOn <= DateTimeOffset.Now && (s.RRule.EndsOn == null || s.RRule.EndsOn > DateTimeOffset.Now)
            where s.RRule.StartAt < s.RRule.EndsAt
            where s.RRule.EndsAt > s.RRule.StartAt
            select s;

        // Materialises the rows so the weekday lambdas below run in memory rather than being
        // translated by the store.
        var schedules = await schedule.ToListAsync(token);

        var weekDayIsNotFree = (DateTimeOffset d) => weekDays.Contains(d.DayOfWeek);
        var dayIsNotFree = (DateTimeOffset day) => !schedules.Any(e => e.RRule.ByDay.Contains(day.DayOfWeek));
        var getSchedule = (DateTimeOffset day) => schedules.FirstOrDefault(e => e.RRule.ByDay.Contains(day.DayOfWeek));

        // The date text 1/1/year reads as 1 January whether it is parsed month-first or day-first.
        var check =
            from DateTimeOffset d in @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay()
            where weekDayIsNotFree(d)
            where dayIsNotFree(d)
            select d;
        var result = check.Any();
        // When weekDays is empty no day matches and busyDay is the default DateTimeOffset, whose
        // weekday is Monday, so the report names any schedule booked on Mondays.
        var busyDay = @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay().FirstOrDefault(weekDayIsNotFree);

        // When no free day exists, the answer is 405 with an error report naming the schedule
        // found on the first requested weekday.
        return result ? Ok() : StatusCode(StatusCodes.Status405MethodNotAllowed, 
            MakeReport(Severity.Error, $"'Could not find {nameof(Schedule)}", getSchedule(busyDay)?.ToString()));
    }

    /// <summary>
    /// Same weekday scan as IsRoomFree, keyed on the schedule's teacher id instead of its room.
    /// </summary>
    public async Task<IActionResult> IsStaffFree(long staffId, DayOfWeek[] weekDays, long? excludeScheduleId, long? excludeGroupId, 
        SearchFilter filter, CancellationToken token = default)
    {
        var schedule =
            from Schedule s in Set
            where excludeScheduleId == null || s.Id != excludeScheduleId
            where excludeGroupId == null || s.GroupId != excludeGroupId
            where s.TeacherId == staffId
            where s.RRule.StartOn <= DateTimeOffset.Now && (s.RRule.EndsOn == null || s.RRule.EndsOn > DateTimeOffset.Now)
            where s.RRule.StartAt < s.RRule.EndsAt
            where s.RRule.EndsAt > s.RRule.StartAt
            select s;
        
        var schedules = await schedule.ToListAsync(token);
        
        var weekDayIsNotFree = (DateTimeOffset d) => weekDays.Contains(d.DayOfWeek);
        var dayIsNotFree = (DateTimeOffset day) => !schedules.Any(e => e.RRule.ByDay.Contains(day.DayOfWeek));
        var getSchedule = (DateTimeOffset day) => schedules.FirstOrDefault(e => e.RRule.ByDay.Contains(day.DayOfWeek));

        var check =
            from DateTimeOffset d in @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay()
            where weekDayIsNotFree(d)
            where dayIsNotFree(d)
            select d;
        var result = check.Any();
        var busyDay = @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay().FirstOrDefault(weekDayIsNotFree);

        return result ? Ok() : StatusCode(StatusCodes.Status405MethodNotAllowed, 
            MakeReport(Severity.Error, $"'Could not find {nameof(Schedule)}", getSchedule(busyDay)?.ToString()));
    }

    /// <summary>
    /// Same weekday scan as IsRoomFree, keyed on the schedule's group id; note the exclusions come
    /// before weekDays in this signature.
    /// </summary>
    public async Task<IActionResult> IsGroupFree(long groupId, long? excludeScheduleId, long? excludeGroupId, DayOfWeek[] weekDays,
        BCP47LanguageTag culture, CancellationToken token = default)
    {
        var schedule =
            from Schedule s in Set
            where excludeScheduleId == null || s.Id != excludeScheduleId
            where excludeGroupId == null || s.GroupId != excludeGroupId
            where s.GroupId == groupId
            where s.RRule.StartOn <= DateTimeOffset.Now && (s.RRule.EndsOn == null || s.RRule.EndsOn > DateTimeOffset.Now)
            where s.RRule.StartAt < s.RRule.EndsAt
            where s.RRule.EndsAt > s.RRule.StartAt
            select s;
        
        var schedules = await schedule.ToListAsync(token);
        
        var weekDayIsNotFree = (DateTimeOffset d) => weekDays.Contains(d.DayOfWeek);
        var dayIsNotFree = (DateTimeOffset day) => !schedules.Any(e => e.RRule.ByDay.Contains(day.DayOfWeek));
        var getSchedule = (DateTimeOffset day) => schedules.FirstOrDefault(e => e.RRule.ByDay.Contains(day.DayOfWeek));

        var check =
            from DateTimeOffset d in @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay()
            where weekDayIsNotFree(d)
            where dayIsNotFree(d)
            select d;
        var result = check.Any();
        var busyDay = @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay().FirstOrDefault(weekDayIsNotFree);

        return result ? Ok() : StatusCode(StatusCodes.Status405MethodNotAllowed, 
            MakeReport(Severity.Error, $"'Could not find {nameof(Schedule)}", getSchedule(busyDay)?.ToString()));
    }

    /// <summary>
    /// Reads group, discipline and activity names plus the rule's hours with a single projection,
    /// then labels the attendance period the date's occurrence falls in. If the schedule does not
    /// exist, the tuple is null and reading StartsAt.Value throws.
    /// </summary>
    public async Task<Gdd<long, Assiduity>> Params(long? accountId, long? scheduleId, DateTime dateTime,
        CancellationToken token = default)
    {
        var tuple = await
            (from schedule in Set
             where schedule.Id == scheduleId
             select new
                 {
                     GroupName = schedule.Group != null ? schedule.Group.Code : null,
                     DisciplineName = schedule.Discipline != null ? schedule.Discipline.Title : null,
                     ActivityName = schedule.Activity != null ? schedule.Activity.Title : null,
                     schedule.RRule.StartAt,
                     schedule.RRule.EndsAt
                 })
                .AsNoTracking()
                .FirstOrDefaultAsync(token);

        // A date after the current local time is marked as future, and absence is allowed only
        // when it is not.
        var committedAtInTheFuture = dateTime > TimeProvider.System.GetLocalNow();

        // Picks the daylight-saving or the standard ranges for each occurrence from the date
        // onwards, depending on whether local time is in daylight saving. It keeps the first range
        // containing the occurrence and formats it as two short dates joined by a dash. FirstAsync
        // throws when no occurrence falls in any range.
        var range = await
            (from s in Set
             where s.Id == scheduleId
             from d in s.RRule.Occurrences(dateTime)
             from t in TimeProvider.System.LocalTimeZone.IsDaylightSavingTime(d) ? dstRanges : standardRanges
             where d >= t.StartsAt && d <= t.EndsAt
             select $"{t.StartsAt:d}-{t.EndsAt:d}")
           .AsNoTracking()
           .FirstAsync(token);

        var (groupName, disciplineName, activityName, startsAt, endsAt) =
            (tuple?.GroupName, tuple?.DisciplineName, tuple?.ActivityName, tuple?.StartAt, tuple?.EndsAt);

        // The returned Assiduity is converted to the declared result type by the return statement.
        var result = new Assiduity
        {
            Day = dateTime,
            Group = groupName,
            Discipline = disciplineName,
            Activity = activityName,
            Range = range,
            StartsAt = startsAt!.Value,
            EndsAt = endsAt!.Value,
            CommittedAtInTheFuture = committedAtInTheFuture,
            BeingAbsentIsAllowed = !committedAtInTheFuture,
            Note = $"Catalogul pentru {groupName} - {disciplineName} a fost completat",
        };
        
        return result;
    }

    /// <summary>
    /// Builds an attendance summary for one schedule and date, reusing the id and creation stamp of
    /// an existing record for that date when there is one. With no record, these stay at their
    /// default values.
    /// </summary>
    public async Task<Gdd<Assiduity>> Count(long? accountId, long? scheduleId, DateTime dateTime,
        CancellationToken token = default)
    {
        var last = TimeProvider.System.GetLocalNow().Date;
        // Checks first whether attendance has already been recorded for this schedule on this
        // exact date.
        var entryExists = await
            (from s in Set
                from a in s.Assiduities
                where s.Id == scheduleId
                where a.Date == dateTime.Date
                select a.Id)
            .AsNoTracking()
            .AnyAsync(token);

        // Because of the short-circuit, the occurrence query runs only when no record exists. It
        // counts the date when the schedule has an occurrence on that day, not after today, inside
        // any standard or daylight-saving range.
        var hasEntries = entryExists || await
            (from s in Set
                where s.Id == scheduleId
                from o in s.RRule.Occurrences(dateTime)
                where o.Date == dateTime.Date
                where o.Date <= last
                from t in standardRanges.Concat(dstRanges)
                where o >= t.StartsAt && o <= t.EndsAt
                select o)
            .AsNoTracking()
            .AnyAsync(token);

        // Loads the names synchronously; an unknown schedule leaves all three null instead of
        // throwing.
        var names = (
                from schedule in Set
                where schedule.Id == scheduleId
                select new
                {
                    GroupName = schedule.Group != null ? schedule.Group.Code : null,
                    DisciplineName = schedule.Discipline != null ? schedule.Discipline.Title : null,
                    ActivityName = schedule.Activity != null ? schedule.Activity.Title : null
                })
            .AsNoTracking()
            .FirstOrDefault();
        var (groupName, disciplineName, activityName) = (names?.GroupName, names?.DisciplineName, names?.ActivityName);

        var committedAtInTheFuture = dateTime > TimeProvider.System.GetLocalNow();

        var range = await
            (from s in Set
             where s.Id == scheduleId
             from d in s.RRule.Occurrences(dateTime)
             from t in TimeProvider.System.LocalTimeZone.IsDaylightSavingTime(d) ? dstRanges : standardRanges
             where d >= t.StartsAt && d <= t.EndsAt
             select $"{t.StartsAt:d}-{t.EndsAt:d}")
           .AsNoTracking()
           .FirstAsync(token);
        
        // Looks up the first stored attendance row for the schedule and date.
        var assiduities =
            from assiduity in assiduitiesSet
            where assiduity.Date == dateTime.Date
            where assiduity.ScheduleId == scheduleId    
            select new { assiduity.Id, assiduity.CreatedOn, assiduity.CreatedById };

        var setup = await assiduities.FirstOrDefaultAsync(token);
        // Enrolled and absent counts start at fixed values of one and zero rather than being
        // counted here.
        var result = new Assiduity
        {
            Id = setup?.Id ?? default,
            CreatedOn = setup?.CreatedOn ?? default,
            CreatedById = setup?.CreatedById ?? default,
            ScheduleId = scheduleId,
            EnrolledCount = 1,
            AbsentCount = 0,
            Day = dateTime,
            Date = dateTime.Date,
            Group = groupName,
            Discipline = disciplineName,
            Activity = activityName,
            Range = range,
            CommittedAtInTheFuture = committedAtInTheFuture,
            BeingAbsentIsAllowed = !committedAtInTheFuture,
            Note = $"Catalogul pentru {groupName} - {disciplineName} a fost completat",
            HasEntries = hasEntries
        };
        return result;
    }

    /// <summary>
    /// Maps schedule ids to display labels for the teacher's recent sessions in the group. Both the
    /// teacher and the group are resolved first through CheckPoint.
    /// </summary>
    public async Task<Dictionary<long?, string>> Schedules(long accountId, long? groupId, CancellationToken token = default)
    {
        var staff = CheckPoint(
            await teachersService.Set.FirstOrDefaultAsync(staff => staff.AccountId == accountId, token)
            , nameof(Staff), "Current Account");

        var group = CheckPoint(
            await groupService.Set.FirstOrDefaultAsync(group => group.Id == groupId, token)
            , nameof(Group));

        var map = new Dictionary<long?, string>();

        // Covers occurrences from the start of the week that held the day 30 days ago up to today,
        // newest first, and only for schedules taught by this teacher.
        var domains = 
            from Course cr in @group!.Courses
            from Schedule sk in cr.Schedules
            where sk.TeacherId == staff!.Id
            from DateTimeOffset day in sk.RRule.Occurrences(q => q.EndOn = TimeProvider.System.GetLocalNow())
            where day >= TimeProvider.System.GetLocalNow().AddDays(-30).StartOfWeek()
            where day.Date <= TimeProvider.System.GetLocalNow().Date
            orderby day descending
            select new { Schedule = sk, Day = day, Course = cr };

        // Lists the query once, then adds a schedule only for the occurrences that
        // Predicates.TimeOut accepts. The label holds the weekday and day of month, the start and
        // end times, the group code and the discipline.
        foreach(var item in domains.ToList())
            if (Predicates.TimeOut(item.Day, item.Schedule))
                map.Put(item.Schedule.Id, $"{item.Day:ddd}{item.Day:dd} {item.Schedule.RRule.StartAt:hh\\:mm} - " +
            $"{item.Schedule.RRule.EndsAt:hh\\:mm} {group.Code} {item.Course.Discipline}");

        return map;
    }

    /// <summary>
    /// Lazily yields one lookup record per schedule, reusing the generic fields for schedule data.
    /// Email carries the discipline or the teacher, Url carries the activity, and Description
    /// carries the group.
    /// </summary>
    private static IEnumerable<QuickInfo<long?>> BuildLookupSchedules(IEnumerable<Schedule> schedules, 
        (long accountId, BCP47LanguageTag culture) options)
    {
        foreach (var schedule in schedules)
        {
            // Without a teacher there is no person to derive a name from, so the schedule's hash
            // code stands in as the name and the discipline fills the email field.
            if (schedule.Teacher == null)
            {
                yield return QuickInfo().Put(schedule => schedule.Id, schedule.Id)
                    .Put(schedule => schedule.Name, schedule.GetHashCode().ToString())
                    .Put(schedule => schedule.EmailAddress, schedule.Discipline?.ToString())
                    .Put(schedule => schedule.Url, schedule.Activity?.ToString())
                    .Put(schedule => schedule.Description, schedule.Group?.ToString());
                continue;
            }
            yield return QuickInfo().Put(schedule => schedule.Id, schedule.Id)
                .Put(schedule => schedule.Name, nameName.CreateUsername(schedule.Teacher.Person!))
                .Put(schedule => schedule.EmailAddress, schedule.Teacher?.ToString())
                .Put(schedule => schedule.Url, schedule.Activity?.ToString())
                .Put(schedule => schedule.Description, schedule.Group?.ToString());
        }
    }
    
    /// <summary>
    /// Each filter field narrows the query only when it is set, and start and end must match the
    /// absolute record exactly. The filter itself must not be null, even though the parameter is
    /// typed as nullable.
    /// </summary>
    private IQueryable<Schedule> Filtered(SearchFilter? filter)
    {
        var filtered =
            from schedule in Set
            where filter!.StartOn == null || schedule.AbsoluteRecord!.StartsOn == filter!.StartOn
            where filter!.EndsOn == null || schedule.AbsoluteRecord!.EndsOn == filter!.EndsOn
            where filter!.DisciplineId == null || schedule.DisciplineId == filter.DisciplineId
            where filter!.ActivityId == null || schedule.ActivityId == filter.ActivityId
            where filter!.TeacherId == null || schedule.TeacherId == filter.TeacherId
            where filter!.RoomId == null || schedule.RoomId == filter.RoomId
            select schedule;
        return filtered;
    }
    
    /// <summary>
    /// Runs the same weekday scan as IsRoomFree but returns a tuple instead of an action result.
    /// The reason text is filled exactly when found is true. The array always holds one element,
    /// which is null when no schedule uses the first requested weekday.
    /// </summary>
    private async Task<(bool found, string? reason, Schedule[] schedule)> IsFreeRoom(long roomId, DayOfWeek[] weekDays,
        long? excludeScheduleId = null, long? excludeGroupId = null, CancellationToken token = default)
    {
        var schedule =
            from Schedule s in Set
            where excludeScheduleId == null || s.Id != excludeScheduleId
            where excludeGroupId == null || s.GroupId != excludeGroupId
            where s.RoomId == roomId
            where s.RRule.StartOn <= DateTimeOffset.Now && (s.RRule.EndsOn == null || s.RRule.EndsOn > DateTimeOffset.Now)
            where s.RRule.StartAt < s.RRule.EndsAt
            where s.RRule.EndsAt > s.RRule.StartAt
            select s;

        var schedules = await schedule.ToListAsync(token);

        var weekDayIsNotFree = (DateTimeOffset d) => weekDays.Contains(d.DayOfWeek);
        var dayIsNotFree = (DateTimeOffset day) => !schedules.Any(e => e.RRule.ByDay.Contains(day.DayOfWeek));
        var getSchedule = (DateTimeOffset day) => schedules.FirstOrDefault(e => e.RRule.ByDay.Contains(day.DayOfWeek));

        var check =
            from DateTimeOffset d in @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay()
            where weekDayIsNotFree(d)
            where dayIsNotFree(d)
            select d;
        var result = check.Any();
        var busyDay = @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay().FirstOrDefault(weekDayIsNotFree);
        // Reason is built from the schedule matching the first requested weekday, whichever way
        // the scan ended.
        var reason = result ? $"Room is occupied by {getSchedule(busyDay)}" : null;
        return new(result, reason, [getSchedule(busyDay)]);
    }
    
    /// <summary>
    /// Same tuple-returning scan as IsFreeRoom, keyed on the teacher id.
    /// </summary>
    private async Task<(bool found, string? reason, Schedule[] schedule)> IsFreeStaff(long staffId, DayOfWeek[] weekDays,
        long? excludeScheduleId = null, long? excludeGroupId = null, CancellationToken token = default)
    {
        var schedule =
            from Schedule s in Set
            where excludeScheduleId == null || s.Id != excludeScheduleId
            where excludeGroupId == null || s.GroupId != excludeGroupId
            where s.TeacherId == staffId
            where s.RRule.StartOn <= DateTimeOffset.Now && (s.RRule.EndsOn == null || s.RRule.EndsOn > DateTimeOffset.Now)
            where s.RRule.StartAt < s.RRule.EndsAt
            where s.RRule.EndsAt > s.RRule.StartAt
            select s;
        
        var schedules = await schedule.ToListAsync(token);
        
        var weekDayIsNotFree = (DateTimeOffset d) => weekDays.Contains(d.DayOfWeek);
        var dayIsNotFree = (DateTimeOffset day) => !schedules.Any(e => e.RRule.ByDay.Contains(day.DayOfWeek));
        var getSchedule = (DateTimeOffset day) => schedules.FirstOrDefault(e => e.RRule.ByDay.Contains(day.DayOfWeek));

        var check =
            from DateTimeOffset d in @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay()
            where weekDayIsNotFree(d)
            where dayIsNotFree(d)
            select d;
        var result = check.Any();
        var busyDay = @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay().FirstOrDefault(weekDayIsNotFree);
        var reason = result ? $"Staff is occupied by {getSchedule(busyDay)}" : null;
        return new(result, reason, [getSchedule(busyDay)]);
    }
    
    /// <summary>
    /// Same tuple-returning scan as IsFreeRoom, keyed on the group id.
    /// </summary>
    private async Task<(bool found, string? reason, Schedule[] schedule)> IsFreeGroup(long groupId, DayOfWeek[] weekDays,
        long? excludeScheduleId = null, long? excludeGroupId = null, CancellationToken token = default)
    {
        var schedule =
            from Schedule s in Set
            where excludeScheduleId == null || s.Id != excludeScheduleId
            where excludeGroupId == null || s.GroupId != excludeGroupId
            where s.GroupId == groupId
            where s.RRule.StartOn <= DateTimeOffset.Now && (s.RRule.EndsOn == null || s.RRule.EndsOn > DateTimeOffset.Now)
            where s.RRule.StartAt < s.RRule.EndsAt
            where s.RRule.EndsAt > s.RRule.StartAt
            select s;
        
        var schedules = await schedule.ToListAsync(token);
        
        var weekDayIsNotFree = (DateTimeOffset d) => weekDays.Contains(d.DayOfWeek);
        var dayIsNotFree = (DateTimeOffset day) => !schedules.Any(e => e.RRule.ByDay.Contains(day.DayOfWeek));
        var getSchedule = (DateTimeOffset day) => schedules.FirstOrDefault(e => e.RRule.ByDay.Contains(day.DayOfWeek));

        var check =
            from DateTimeOffset d in @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay()
            where weekDayIsNotFree(d)
            where dayIsNotFree(d)
            select d;
        var result = check.Any();
        var busyDay = @$"1/1/{TimeProvider.System.GetUtcNow().Year + 1}".Parse<DateTimeOffset>().EachDay().FirstOrDefault(weekDayIsNotFree);
        var reason = result ? $"Group is occupied by {getSchedule(busyDay)}" : null;
        return new(result, reason, [getSchedule(busyDay)]);
    }
}
