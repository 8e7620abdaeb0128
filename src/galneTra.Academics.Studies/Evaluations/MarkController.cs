/*
 * Serves marks, the scores students get on a scheduled evaluation, through create, patch, delete
 * and read endpoints. Add and Update load the student, the caller's staff record in the student's
 * school organization and the schedule. They check that the caller may write or is one of the
 * schedule's graders, then stamp the author and fill a default description. The read methods find
 * the course that links the mark's discipline to a group the student is enrolled in, and take its
 * weight, grading system and study system to format the score and weight strings. Averages, GPA
 * and ranks are passed to the injected grading service.
 */
using System.Runtime.CompilerServices;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Scheduling;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.Models.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Scheduling.RRules;
using global::Microsoft.AspNetCore.JsonPatch;
using global::Microsoft.AspNetCore.Mvc;
using global::Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Studies.Evaluations;

/// <summary>
/// The factory goes to the base controller, which supplies the repository, the current account,
/// authorization and the mapping used below, and grading serves the statistics endpoints.
/// </summary>
public sealed class MarkController(
    Factory factory, AcademicService academics, SchedulesService schedules, IGradingService grading)
    : ApiController<Mark, MarkModel, MarkCreateForm, MarkUpdateForm, MarkController>(factory)
{
    /// <summary>
    /// AddAsync hands the callback the entry built from the form; the callback fills in server-side
    /// fields and returns Ok, or a forbid result that refuses the operation.
    /// </summary>
    public Task<IActionResult> Add(MarkCreateForm form, CancellationToken token)
    {
        return AddAsync(form, async entry =>
        {
            // FirstAsync throws when no student has the form's id, so an unknown student ends the
            // request before any permission check.
            var student = (await _repository.Of<Student>(true)
                .Where(e => e.Id == entry.StudentId)
                .Select(e => new
                {
                    e.Id, e.SchoolId,
                    School = new { e.School.OrganizationId },
                    Account = new { e.Account.FullName }
                })
                .FirstAsync(token));

            // The staff record must belong to the calling account inside the student's school
            // organization; a caller with no such record makes FirstAsync throw, so only staff of
            // that organization get past this point.
            var staff = (await _repository.Of<Staff>(true)
                .Where(e => e.AccountId == _account.Id && e.OrganizationId == student.School.OrganizationId)
                .Select(e => new { e.Id, e.OrganizationId })
                .FirstAsync(token));
            // The first gate is write access to marks scoped to that organization; failing it is
            // final, whatever the caller's grader status.
            if (!await _authz.CanWrite<Mark>(staff.OrganizationId, null, token))
                return ForbidBy(R.You_are_not_authorized_to_do_this_operation_);

            // Only schedules whose discipline has at least one course match, so a schedule outside
            // any course makes FirstAsync throw; the projection pulls just what the description
            // and grader check need.
            var schedule = await _repository.Of<Schedule>(true)
                .Where(a => a.Id == entry.ScheduleId && a.Discipline.Courses.Any())
                .Select(e => new
                {
                    e.Id,
                    Activity = new { e.Activity.Name },
                    Discipline = new
                    {
                        e.Discipline.Name,
                        Courses = e.Discipline.Courses.Select(c => new
                        {
                            c.GroupId,
                            Group = new
                            {
                                Track = new { EducationSystem = new { c.Group.Track.EducationSystem.GradingSystem } }
                            }
                        })
                    },
                    e.RRule!.StartOn,
                    Graders = e.Graders.Select(g => new { g.Id })
                })
                .FirstAsync(token);

            // After the organization check, the caller still needs either the unscoped write right
            // on marks or a place in the schedule's graders list.
            if (!await _authz.CanWrite<Mark>(token: token) &&
                schedule.Graders.All(p => p.Id != staff.Id))
                return ForbidBy(R.You_are_not_authorized_to_do_this_operation_);

            // Any staff id in the form is overwritten, so the mark records the staff member who
            // actually wrote it.
            entry.StaffId = staff.Id;
            // A mark weighs as its discipline's course in the student's group (the coefficient its models show).
            entry.Weight = await _repository.Of<Course>(true)
                .Where(c => c.Discipline!.Schedules.Any(e => e.Id == entry.ScheduleId) && c.Group.Enrollments.Any(p => p.StudentId == entry.StudentId))
                .Select(c => c.Weight).FirstOrDefaultAsync(token);

            // A description that is empty or starts with the activity name is treated as generated
            // and rebuilt, while custom text starting with anything else is kept. For an activity
            // "Exam" on discipline "Math", the text runs activity, discipline, start date, then
            // the score as the first listed course's grading system renders it, then the student's
            // name. With no course that part is null.
            if (entry.Description.IsEmpty() || entry.Description.StartsWith(schedule.Activity.Name))
                entry.Description =
                    $"{schedule.Activity.Name} {schedule.Discipline.Name} {R.On.ToLower()} {schedule.StartOn:dd-MM-yy} {R.Mark.ToLower()}: {schedule.Discipline.Courses.FirstOrDefault()?.Group.Track.EducationSystem.GradingSystem.GradeValue(entry.Score)} {R.For.ToLower()} {student.Account.FullName}";
            return Ok;
        });
    }

    /// <summary>
    /// The patch is applied to an update form before the callback runs; unlike Add, the callback
    /// does not recompute Weight, so a mark keeps the weight it got at creation.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<MarkUpdateForm> patchDocument,
        CancellationToken token)
    {
        return UpdateAsync(id, patchDocument, async (entry, a) =>
        {
            // Same lookups as Add: each FirstAsync throws if the student, the caller's staff
            // record in the student's organization, or a schedule with courses is missing.
            var student = (await _repository.Of<Student>(true)
                .Where(e => e.Id == entry.StudentId)
                .Select(e => new
                {
                    e.Id, e.SchoolId,
                    School = new { e.School.OrganizationId },
                    Account = new { e.Account.FullName }
                })
                .FirstAsync(token));

            var staff = (await _repository.Of<Staff>(true)
                .Where(e => e.AccountId == _account.Id && e.OrganizationId == student.School.OrganizationId)
                .Select(e => new { e.Id, e.OrganizationId })
                .FirstAsync(token));

            var schedule = await _repository.Of<Schedule>(true)
                .Where(a => a.Id == entry.ScheduleId && a.Discipline.Courses.Any())
                .Select(e => new
                {
                    e.Id,
                    Activity = new { e.Activity.Name },
                    Discipline = new
                    {
                        e.Discipline.Name,
                        Courses = e.Discipline.Courses.Select(c => new
                        {
                            c.GroupId,
                            Group = new
                            {
                                Track = new { EducationSystem = new { c.Group.Track.EducationSystem.GradingSystem } }
                            }
                        })
                    },
                    e.RRule!.StartOn,
                    Graders = e.Graders.Select(g => new { g.Id })
                })
                .FirstAsync(token);

            // Here one combined test decides: the caller is refused only when it lacks
            // organization-scoped write access and is also not a grader of the schedule.
            if (!await _authz.CanWrite<Mark>(staff.OrganizationId, null, token) &&
                schedule.Graders.All(p => p.Id != staff.Id))
                return ForbidBy(R.You_are_not_authorized_to_do_this_operation_);
            // Whoever last updates the mark becomes its recorded staff member.
            entry.StaffId = staff.Id;
            // Same rebuild rule as in Add, so a score change refreshes a generated description but
            // leaves custom text alone.
            if (entry.Description.IsEmpty() || entry.Description.StartsWith(schedule.Activity.Name))
                entry.Description =
                    $"{schedule.Activity.Name} {schedule.Discipline.Name} {R.On.ToLower()} {schedule.StartOn:dd-MM-yy} {R.Mark.ToLower()}: {schedule.Discipline.Courses.FirstOrDefault()?.Group.Track.EducationSystem.GradingSystem.GradeValue(entry.Score)} {R.For.ToLower()} {student.Account.FullName}";

            return Ok;
        });
    }

    /// <summary>
    /// DeleteAsync passes the stored mark to the callback, and a forbid result stops the deletion.
    /// </summary>
    public Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        return DeleteAsync(id, async entry =>
        {
            // The staff record must be both the mark's author and the calling account, so
            // FirstAsync throws when anyone other than the mark's author tries to delete it.
            var staff = await _repository.Of<Staff>(true)
                .FirstAsync(e => e.Id == entry.StaffId && e.AccountId == _account.Id, token);
            // Even the author needs write rights in its organization or a place among the
            // schedule's graders.
            if (!await CanWrite(staff.OrganizationId) && entry.Schedule.Graders.All(e => e.Id != staff.Id))
                return ForbidBy(R.You_are_not_authorized_to_do_this_operation_);
            return Ok;
        });
    }

    /// <summary>
    /// Returns null when no mark has the id, or when no course of the schedule's discipline has a
    /// group the student is enrolled in.
    /// </summary>
    public async Task<MarkModel?> Get(Id id, CancellationToken token)
    {
        // Courses are included twice because each ThenInclude follows a separate path, one to the
        // grading system and one to the enrollments.
        var mark = await _repository.Of<Mark>(true)
            .Include(e => e.Schedule.Activity)
            .Include(e => e.Schedule.Discipline.Courses)
            .ThenInclude(e => e.Group.Track.EducationSystem.GradingSystem)
            .Include(e => e.Schedule.Discipline.Courses)
            .ThenInclude(e => e.Group.Enrollments)
            .FirstOrDefaultAsync(e => e.Id == id, token);

        // The course is the one whose group the mark's student is enrolled in; the
        // null-conditional on mark lets a missing mark fall through to the null result.
        var course = mark?.Schedule.Discipline.Courses
            .FirstOrDefault(c => c.Group.Enrollments.Any(p => p.StudentId == mark.StudentId));

        // Once course is non-null, mark is known to be non-null, which the null-forgiving
        // operators rely on.
        return course is null ? null : Map(mark!, mark!.Schedule.Activity, course,
            course.Group.Track.EducationSystem.StudySystem,
            course.Group.Track.EducationSystem.GradingSystem);
    }

    /// <summary>
    /// Despite the parameter name, id is matched against the student, so this asks whether a
    /// student already has a mark on a schedule.
    /// </summary>
    public async Task<bool> Exist(Id id, Id scheduleId, CancellationToken token)
    {
        return await _repository
            .Of<Mark>(true)
            .AnyAsync(p => p.StudentId == id && p.ScheduleId == scheduleId, token);
    }

    /// <summary>
    /// Marks stream out newest first, and each one is formatted with its student's course as it is
    /// read.
    /// </summary>
    public async IAsyncEnumerable<MarkModel> Query([FromQuery] QueryFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Read access is worked out once for the requested organization and then used as a
        // constant inside the filter.
        var canRead = await CanRead(queryFilter.OrganizationId);
        var accountId = _account.Id;
        // Absent filters become null, and each null turns its clause in the predicate into true.
        long? studentId = queryFilter.StudentId is Id s ? (long)s : null;
        long? groupId = queryFilter.GroupId is Id g ? (long)g : null;

        // A student reads its own marks; a reader with read access reads every mark; the student and group asked narrow them.
        var models = _repository.Of<Mark>(true)
            .Query(queryFilter, e => ((e.StudentId == accountId) || canRead)
                    && (studentId == null || e.StudentId == studentId)
                    && (groupId == null || e.Schedule!.Discipline!.Courses.Any(c => c.GroupId == groupId)),
                q => q.Include(e => e.Schedule!.Activity).Include(e => e.Schedule!.Discipline).Include(e => e.Student!.Account)
                    .OrderByDescending(e => e.CreatedOn))
            .AsAsyncEnumerable();
        // The cache is keyed only by discipline, so the course found for the first mark of a
        // discipline is reused for every later mark of that discipline, whichever student it
        // belongs to.
        var courses = new Dictionary<long, Course>();
        await foreach (var model in models)
        {
            // A schedule without a discipline falls under key 0.
            var disciplineId = model.Schedule!.DisciplineId ?? 0;
            // On a cache miss, the course is the one of this discipline in a group the mark's
            // student is enrolled in; FirstAsync throws if none exists, which ends the stream.
            var course = courses.TryGetValue(disciplineId, out var c)
                ? c
                : courses[disciplineId] = await _repository
                    .Of<Course>(true)
                    .Include(e => e.Group.Track.EducationSystem.GradingSystem)
                    .Where(e => e.Group.Enrollments.Any(p => p.StudentId == model.StudentId))
                    .Where(e => e.DisciplineId == disciplineId)
                    .FirstAsync(token);

            // WeightString joins a label with the weight: under a per-module study system a weight
            // of 3 reads as the credit label followed by 3, otherwise as the coefficient label
            // followed by 3.
            yield return new MarkModel
            {
                Id = model.Id,
                ScheduleId = model.ScheduleId,
                StudentId = model.StudentId,
                DisciplineId = disciplineId,
                Weight = course.Weight,
                FullName = model.Student!.FullName,
                Score = model.Score,
                Max = course.Group.Track.EducationSystem.GradingSystem.Max,
                ScoreString = course.Group.Track.EducationSystem.GradingSystem.GradeValue(model.Score),
                MaxString = course.Group.Track.EducationSystem.GradingSystem.GradeValue(
                    course.Group.Track.EducationSystem.GradingSystem.Max),
                Representation = course.Group.Track.EducationSystem.GradingSystem.Representation,
                WeightString =
                    (course.Group.Track.EducationSystem.StudySystem == StudySystem.PerModule
                        ? R.Credit__
                        : R.Coeff__) +
                    course.Weight,
                Discipline = new DisciplineModel
                {
                    Name = model.Schedule.Discipline?.Name,
                    Courses = null,
                },
                StaffId = model.StaffId,
                Schedule = new ScheduleModel
                {
                    Activity = new ActivityModel { Name = model.Schedule.Activity?.Name },
                    RRule = new RRuleModel
                    {
                        StartAt = model.Schedule.RRule?.StartAt,
                        EndsAt = model.Schedule.RRule?.EndsAt
                    }
                },
                Description = model.Description,
            };
        }
    }

    /// <summary>
    /// Tells whether any mark exists on any schedule of the discipline.
    /// </summary>
    public async Task<bool> AnyMark(Id disciplineId, CancellationToken token)
    {
        return await _repository.Of<Mark>(true).AnyAsync(e => e.Schedule.DisciplineId == disciplineId, token);
    }

    /// <summary>
    /// Falls back to the generic evaluation title when the schedule is missing; a missing
    /// discipline still formats the detailed title with a null name.
    /// </summary>
    public async Task<string> Title(Id scheduleId, CancellationToken token)
    {
        var schedule = await _repository.Of<Schedule>(true).FirstOrDefaultAsync(scheduleId, token);
        if (schedule is null)
            return R.MarksService_Evaluation;
        var discipline =
            await _repository.Of<Discipline>(true).FirstOrDefaultAsync(schedule.DisciplineId, token);
        return string.Format(R.MarksService_Evaluation_of__0_, discipline?.Name);
    }

    public async IAsyncEnumerable<MarkModel> ByEvaluation(Id id, [EnumeratorCancellation] CancellationToken token)
    {
        // FirstAsync throws for an unknown schedule, while the discipline is loaded once for its
        // name and may be null.
        var schedule = await _repository.Of<Schedule>(true).FirstAsync(id, token);
        var discipline = await _repository.Of<Discipline>(true).FirstOrDefaultAsync(schedule!.DisciplineId, token);

        await foreach (var entry in _repository.Of<Mark>(true)
                           .Include(x => x.Student!.Account)
                           .Include(x => x.Schedule)
                           .Where(x => x.ScheduleId == id)
                           .AsAsyncEnumerable()
                           .WithCancellation(token))
        {
            // The course is queried again for every mark, with no caching, and FirstAsync throws
            // when the student has no enrolled group taking this discipline.
            var course = (await _repository.Of<Course>(true)
                .Include(x => x.Group.Track.EducationSystem.GradingSystem)
                .Where(x => x.Group.Enrollments.Any(a => a.StudentId == entry.StudentId))
                .Where(x => x.DisciplineId == schedule.DisciplineId)
                .Select(e => new
                {
                    e.Weight,
                    GradingSystem = e.Group.Track.EducationSystem.GradingSystem,
                    e.Group.Track.EducationSystem.StudySystem
                })
                .FirstAsync(token));

            // Unlike Query, this model sets no activity on the schedule and no discipline id or
            // weight.
            yield return new MarkModel
            {
                Id = entry.Id,
                ScheduleId = entry.ScheduleId,
                StudentId = entry.StudentId,
                FullName = entry.Student!.FullName,
                Score = entry.Score,
                Max = course.GradingSystem.Max,
                ScoreString = course.GradingSystem.GradeValue(entry.Score),
                MaxString = course.GradingSystem.GradeValue(course.GradingSystem.Max),
                Representation = course.GradingSystem.Representation,
                WeightString = (course.StudySystem == StudySystem.PerModule ? R.Credit__ : R.Coeff__) +
                               (course.Weight),
                Discipline = new DisciplineModel
                {
                    Name = discipline?.Name,
                },
                StaffId = entry.StaffId,
                Schedule = new ScheduleModel
                {
                    RRule = new RRuleModel
                    {
                        StartAt = entry.Schedule?.RRule?.StartAt,
                        EndsAt = entry.Schedule?.RRule?.EndsAt
                    }
                },
                Description = entry.Description,
            };
        }
    }

    /// <summary>
    /// Yields one item for each pairing of a schedule with an enrollment of the calling account in
    /// a group taking that schedule's discipline.
    /// </summary>
    public async IAsyncEnumerable<KeyValue<int>> NotNotified(Id schoolId, Id? scheduleId,
        [EnumeratorCancellation] CancellationToken token)
    {
        // The enrollments query is only composed here and runs later, once per course inside the
        // loop below.
        var enrollments = _repository.Of<Enrollment>(true)
            .Where(e => e.StudentId == _account.Id);
        // A group's courses are reached through the schedule's discipline.
        if (scheduleId.HasValue)
            enrollments = enrollments.Where(e => e.Group.Courses.Any(c => c.Discipline!.Schedules.Any(v => v.Id == scheduleId.Value)));
        // Only live enrollments in groups that still have a live course on a live discipline are
        // kept.
        enrollments = enrollments
            .Where(e => e.DeletedOn == null &&
                        e.Group.Courses.Any(c => c.DeletedOn == null &&
                                                 c.Discipline!.DeletedOn == null));

        // Schedules are limited to the requested one, when given, and to disciplines taught to a
        // group with at least one student of the given school.
        await foreach (var schedule in _repository.Of<Schedule>(true)
                           .Where(e => (!scheduleId.HasValue || e.Id == scheduleId) &&
                                       e.Discipline!.Courses.Any(e => e.Group.Enrollments.Any(e => e.Student.SchoolId == schoolId)))
                           .Include(e => e.Discipline).ThenInclude(e => e!.Courses)
                           .AsAsyncEnumerable()
                           .WithCancellation(token))
        {
            // Each course of the discipline runs a query for the caller's enrollments in that
            // course's group, so one schedule can yield several items.
            foreach (var enrollment in schedule.Discipline!.Courses.SelectMany(c => enrollments.Where(e => e.GroupId == c.GroupId)))
            {
                // The key follows the order of the checks: 3 when the schedule is deleted, 4 when
                // its discipline is, 5 when the enrollment is, otherwise 6.
                yield return new KeyValue<int>
                {
                    Key = schedule.DeletedOn is not null ? 3
                        : schedule.Discipline.DeletedOn is not null ? 4
                        : enrollment.DeletedOn is not null ? 5 : 6
                };
            }
        }
    }

    /// <summary>
    /// The statistics endpoints pass the filter and token to the grading service unchanged.
    /// </summary>
    public Task<KeyValue<double, double>> Average([FromQuery] QueryFilter queryFilter, CancellationToken token)
        => grading.Average(queryFilter, token);

    public Task<KeyValue<double, double>> Gpa([FromQuery] QueryFilter queryFilter, CancellationToken token)
        => grading.Gpa(queryFilter, token);

    public IAsyncEnumerable<StudentRank> Avg([FromQuery] QueryFilter queryFilter, CancellationToken token)
        => grading.Avg(queryFilter, token);

    /// <summary>
    /// Discipline and activity ids are bound from query keys with the given names and narrow the
    /// ranking.
    /// </summary>
    public Task<StudentRank> Rank([FromQueryCase("disciplineIds")] Id[] disciplineIds,
        [FromQueryCase("activityIds")] Id[] activityIds,
        [FromQuery] QueryFilter queryFilter, CancellationToken token)
        => grading.Rank(disciplineIds, activityIds, queryFilter, token);


    /// <summary>
    /// Builds the detailed model Get returns from the mark and the pieces already resolved for its
    /// student's course.
    /// </summary>
    private MarkModel Map(Mark mark, Activity activity, Course course, StudySystem studySystem,
        GradingSystem gradingSystem)
    {
        // The base mapping copies the mark's own fields, and the lines after it override or add
        // what depends on the course and grading system.
        var dto = Map<MarkModel>(mark);
        dto.Max = gradingSystem.Max;
        dto.Representation = gradingSystem.Representation;
        dto.WeightString = (studySystem == StudySystem.PerModule ? R.Credit__ : R.Coeff__) + course.Weight;
        // The group number is taken from the course, so the model shows the group through which
        // the student takes the discipline.
        dto.Group = course.Group?.Number;
        dto.ScoreString = gradingSystem.GradeValue(mark.Score);
        dto.MaxString = gradingSystem.GradeValue(gradingSystem.Max);
        // Clears the discipline's course list so the returned model does not carry every group's
        // course.
        dto.Discipline.Courses = null;
        dto.Schedule = new ScheduleModel
        {
            RRule = new RRuleModel
            {
                StartAt = mark.Schedule?.RRule?.StartAt,
                EndsAt = mark.Schedule?.RRule?.EndsAt
            },
            Activity = new ActivityModel
            {
                Name = activity.Name
            }
        };
        return dto;
    }
}
