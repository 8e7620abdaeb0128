using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Scheduling;

public partial class SchedulesService
{
    /// <summary>
    /// Schedules a group: the fill callback adds the group's schedules (one per discipline it is given),
    /// which are then saved. Called by CourseController when a discipline gets its first course.
    /// </summary>
    public async Task Schedule(Group group, Func<GroupScheduling, Task> fill, CancellationToken token)
    {
        var scheduling = new GroupScheduling(this, new ScheduledGroup(group.Id, group.TrackId), token);
        await fill(scheduling);
        foreach (var schedule in scheduling.Schedules)
            await _repository.AddAsync(schedule, token);
    }

    /// <summary>The group being scheduled; its curriculum is the track it follows.</summary>
    public record ScheduledGroup(long Id, long? CurriculumId);

    /// <summary>What <see cref="Schedule(Group, Func{GroupScheduling, Task}, CancellationToken)"/> hands to its fill callback.</summary>
    public sealed class GroupScheduling(SchedulesService service, ScheduledGroup group, CancellationToken token)
    {
        public ScheduledGroup Group { get; } = group;

        public List<Schedule> Schedules { get; } = [];

        /// <summary>
        /// Adds the discipline's schedule, taught by its first specialist and for its first activity; the times are
        /// left to the planner. A discipline that already has a live schedule gets none.
        /// </summary>
        public async Task FillAsync(Discipline discipline, long? curriculumId)
        {
            if (curriculumId != Group.CurriculumId || await service.Schedules().AnyAsync(e => e.DisciplineId == discipline.Id, token))
                return;

            var teacherId = await service._repository.Of<Discipline>(true).Where(e => e.Id == discipline.Id)
                .SelectMany(e => e.Specialists).Select(e => (long?)e.Id).FirstOrDefaultAsync(token);
            var activityId = await service._repository.Of<Discipline>(true).Where(e => e.Id == discipline.Id)
                .SelectMany(e => e.Activities).Select(e => (long?)e.Id).FirstOrDefaultAsync(token);

            Schedules.Add(new Schedule { DisciplineId = discipline.Id, TeacherId = teacherId, ActivityId = activityId });
        }
    }
}
