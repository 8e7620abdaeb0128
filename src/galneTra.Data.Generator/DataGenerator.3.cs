/*
 * Removes every row of the generated entity types that belongs to one school, using one set-based
 * SQL DELETE per query through EF Core's ExecuteDeleteAsync, so no entities are loaded or tracked.
 * Each entity type is matched through one or more navigation chains back to the school, such as
 * course, discipline, room, building, or a direct SchoolId. Statements run strictly one after
 * another in the written order. Where the database enforces foreign keys, a row can only go once
 * nothing still points at it.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Data.Generator.Fakes;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard.Lang;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Entities;

namespace galneTra.Data.Generator
{
    public partial class DataGenerator : BaseAPI<School, DataGenerator>, Standard.IDataGenerator
    {
        /// <summary>
        /// Each ExecuteDeleteAsync runs at once, outside SaveChanges, and no shared transaction is
        /// opened here. If one statement throws or the token is cancelled, earlier deletes stay
        /// committed, and a rerun only meets the remaining rows.
        /// </summary>
        public async Task<IActionResult> DeleteData(long schoolId, CancellationToken token)
        {
            // Availability reaches the school only through its student, so it is cleared well
            // before students are deleted.
            await _repository.Of<Availability>(true)
                .Where(v => v.Student.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<Enrollment>(true)
                .Where(v => v.Group.Track!.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            // An optional navigation marked with ! becomes a left join in SQL, and a null anywhere
            // on the chain makes the comparison false. Rows whose group has no course are
            // therefore not matched by this pass.
            await _repository.Of<Enrollment>(true)
                .Where(v => v.Group.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Plans hang off a template that links to either a course or a track, so each link
            // gets its own pass.
            await _repository.Of<Plan>(true)
                .Where(v => v.Template.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Plan>(true)
                .Where(v => v.Template.Track!.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Classes are matched through their group's course, their own course, and their
            // schedule's discipline in three separate passes.
            await _repository.Of<Class>(true)
                .Where(v => v.Group.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Class>(true)
                .Where(v => v.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Class>(true)
            .Where(v=>v.Schedule!.Discipline.SchoolId == schoolId)
            .ExecuteDeleteAsync(token);

            await _repository.Of<Presence>(true)
                .Where(v => v.Class.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Presence>(true)
                .Where(v => v.Class.Group.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Summaries use the same own-course and group-course chains as classes.
            await _repository.Of<Summary>(true)
                .Where(v => v.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Summary>(true)
                .Where(v => v.Group.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Assessments are matched through course, schedule and group. The grade passes below
            // follow the same three chains through each grade's assessment.
            await _repository.Of<Assessment>(true)
                .Where(v => v.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Assessment>(true)
                .Where(v => v.Schedule.Discipline.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Assessment>(true)
                .Where(v => v.Group.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<Grade>(true)
                .Where(v => v.Assessment.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Grade>(true)
                .Where(v => v.Assessment.Schedule.Discipline.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Grade>(true)
                .Where(v => v.Assessment.Group.Course!.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Three passes cover the ways a schedule can point at a school. Example with schoolId
            // 7: a schedule with a null SchoolId, a discipline with no room, and that discipline's
            // SchoolId equal to 7. It fails the first two predicates and is matched by the third.
            await _repository.Of<Schedule>(true)
                .Where(v => v.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Schedule>(true)
                .Where(v => v.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Schedule>(true)
                .Where(v => v.Discipline.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<Schedule.Run>(true)
                .Where(v => v.Schedule.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Schedule.Run>(true)
                .Where(v => v.Schedule.Discipline.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);
            await _repository.Of<Schedule.Run>(true)
                .Where(v => v.Schedule.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<GroupStaffRole>(true)
                .Where(v => v.Group.Track!.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // A course is matched only through its discipline's room and building, so courses
            // whose discipline has no room stay.
            await _repository.Of<Course>(true)
                .Where(v => v.Discipline.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<Group>(true)
                .Where(v => v.Track!.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Tracks are removed after groups, because groups reference them through Track.
            await _repository.Of<Track>(true)
                .Where(v => v.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Disciplines go after courses and schedules, which both reach the school through a
            // discipline.
            await _repository.Of<Discipline>(true)
                .Where(v => v.Room!.Building.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<Activity>(true)
                .Where(v => v.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            await _repository.Of<Student>(true)
                .Where(v => v.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // Only the privileges go here. The staff rows they point to are not deleted by this
            // method.
            await _repository.Of<Privilege>(true)
                .Where(v => v.Staff!.SchoolId == schoolId)
                .ExecuteDeleteAsync(token);

            // The affected-row counts returned by each delete are discarded, so the caller gets an
            // empty 200 response without totals.
            return Ok();
        }
    }
}
