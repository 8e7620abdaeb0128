/*
 * Streams schedule events for calendar views. BySchoolCalendar loads a student, expands that
 * student's schedules through ByCalendarEvent, sorts all the events, and yields each after
 * resolving permissions against the school's organization. ByGroupCalendar walks a group's course
 * disciplines and expands each matching schedule's recurrence rule into events built from
 * schedule, discipline and room data. Both are lazy, so queries run only as the caller enumerates.
 */
using galneTra.Academics.Models;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using static galneTra.Platform.API.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Models;
using System.Runtime.CompilerServices;
namespace galneTra.Academics.Scheduling;

public partial class SchedulesService : BaseAPI<Schedule, SchedulesService>
{
    public async IAsyncEnumerable<ScheduleEvent> BySchoolCalendar(QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token = default)
    {
        // Lazy loading lets student.School be read later without an explicit Include.
        var student = await _repository.Of<Student>(true)
                .WithLazyLoading()
                .FirstAsync(queryFilter.StudentId, token);

        // The filter's StudentId is replaced by the loaded student's Id. Sorting by date then
        // start time happens in memory after AsEnumerable, across every schedule at once.
        foreach (var scheduleEvent in Schedules(queryFilter with { StudentId = student.Id }).AsEnumerable().SelectMany(e => ByCalendarEvent(e, queryFilter.ScheduleDate ?? DateTimeOffset.UtcNow)).OrderBy(e => e.EventDate).ThenBy(e => e.StartAt))
        {
            // Permissions are resolved one event at a time, awaited in sorted order.
            yield return await ResolvePermissions(scheduleEvent, ((School)student.School).OrganizationId, token);
        }
    }

    public async IAsyncEnumerable<ScheduleEvent> ByGroupCalendar(Group group, DateTimeOffset scheduleDate)
    {
        var accountId = _account.Id;
        // A discipline shared by several courses yields its schedules once per course.
        foreach (var disciplineId in group.Courses.Select(e => e.DisciplineId))
        {
            // Room is included because the event builder reads its code and name.
            foreach (var schedule in _repository.Of<Schedule>(true).Where(e => e.DisciplineId == disciplineId).Include(e => e.Room).Between(scheduleDate))
            {
                // Occurrences are searched over a window that starts and ends at scheduleDate.
                // Sorting here is per schedule, so the stream as a whole is not globally ordered.
                foreach (var scheduleEvent in schedule.RRule.Occurrences(new SearchFilter().During(scheduleDate, scheduleDate)).Select(e => ByCalendarEvent(e, schedule)).OrderBy(e => e.EventDate).ThenBy(e => e.StartAt))
                {
                    yield return scheduleEvent;
                }

                // EventDate keeps only the DateTime part, dropping the offset.
                ScheduleEvent ByCalendarEvent(DateTimeOffset withEventDate, Schedule schedule)
                => new ScheduleEvent
                {
                    EventDate = withEventDate.DateTime,
                    StartAt = schedule.FromTime,
                    EndAt = schedule.ToTime,
                    EventTitle = schedule.Discipline.Title,
                    EventType = schedule.Discipline.DisciplineType,
                    ScheduleId = schedule.Id,
                    RoomCode = schedule.Room.Code,
                    RoomId = schedule.RoomId,
                    RoomName = schedule.Room.RoomName
                };
            }
        }
    }
}
