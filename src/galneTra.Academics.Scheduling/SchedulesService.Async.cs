/*
 * Produces date-ordered streams of schedule events for a group's courses, for schedules taught by
 * the current account, and for a group's exams. Each method gathers its source records and expands
 * each one into events via ToScheduleEvents, passing an account id. It collects the events in a
 * list and then yields them sorted by event date and then by start time. Sorting needs the
 * complete list, so no event is yielded until all the data has been gathered.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Extensions;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService
{
    public async IAsyncEnumerable<ScheduleEvent> GetGroupScheduleEventAsync(Group group, QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token = default)
    {
        #region Lessons

        var accountId = _account.Id;
        var lessons = new List<ScheduleEvent>();

        // Only courses that are not soft-deleted, and whose group is not soft-deleted, contribute
        // a discipline id.
        var disciplineIds = group.Courses
            .Where(e => e.DeletedOn is null && e.Group.DeletedOn is null)
            .Select(e => e.DisciplineId);
        foreach (var disciplineId in disciplineIds)
        {
            // Runs one database query per discipline, loading each schedule's teacher, the
            // teacher's account and its room alongside it.
            var schedules = await _repository.Of<Schedule>(true)
                .Include(e => e.Teacher)
                .ThenInclude(e => e.Account)
                .Where(e => e.DisciplineId == disciplineId && e.DeletedOn == null)
                .Include(e => e.Room)
                .ToListAsync(token);

            // Between narrows the loaded list to the query's date range in memory, after the
            // database round trip.
            var data = schedules
                .Between(queryFilter.StartOn, queryFilter.EndsOn)
                .SelectMany(e => ToScheduleEvents(e, queryFilter, accountId));

            foreach (var item in data)
                lessons.Add(item);
        }


        var schedule = lessons.OrderBy(v => v.EventDate)
            .ThenBy(v => v.StartAt);
        foreach (var item in schedule)
            yield return item;

        #endregion
    }

    public async IAsyncEnumerable<ScheduleEvent> GetAccountScheduleAsync(QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token = default)
    {
        #region Lessons

        var lessons = new List<ScheduleEvent>();

        // Selects every non-deleted schedule whose teacher's account matches the current account.
        var schedules = await _repository.Of<Schedule>(true)
            .Include(e => e.Teacher)
            .ThenInclude(e => e.Account)
            .Where(e => e.Teacher.Account.Id == _account.Id && e.DeletedOn == null)
            .Include(e => e.Room)
            .ToListAsync(token);

        var data = schedules
            .Between(queryFilter.StartOn, queryFilter.EndsOn)
            .SelectMany(e => ToScheduleEvents(e, queryFilter, _account.Id));

        foreach (var item in data)
            lessons.Add(item);

        var schedule = lessons.OrderBy(v => v.EventDate)
            .ThenBy(v => v.StartAt);
        foreach (var item in schedule)
            yield return item;

        #endregion
    }

    public async IAsyncEnumerable<ScheduleEvent> ExamsEvents(Group group, QueryFilter queryFilter,
        long accountId)
    {
        #region Lessons

        var lessons = new List<ScheduleEvent>();

        // Distinct drops repeated exams before they are expanded, so each exam produces its events
        // only once.
        foreach (var exam in Exams(group, queryFilter).Distinct())
        foreach (var @event in ToScheduleEvents(exam, queryFilter, accountId))
            lessons.Add(@event);

        var schedule = lessons
            .OrderBy(e => e.EventDate)
            .ThenBy(e => e.StartAt);

        foreach (var item in schedule)
            yield return item;

        // Gives the async iterator an await, since all other work here is synchronous.
        await Task.CompletedTask;

        #endregion
    }

}
