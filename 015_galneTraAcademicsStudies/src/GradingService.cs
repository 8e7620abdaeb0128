using Microsoft.EntityFrameworkCore;
using Humanizer;
using AutoMapper;
using galneTra.Data.Constructs;
using galneTra.Data.Constructs.Linq;
 using galneTra.Data.Constructs.Linq.Macro;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.Models.Shared;
using System.Collections.Concurrent;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Academics.Models.Evaluations.Marks;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Platform.Models.Security.Identity;


namespace galneTra.Academics.Studies
{
    public class GradingService : BaseAPI<GradingService>, IGradingService
    {
        private readonly IRepository<Account> _repository;

        #region Constructors
        public GradingService(Factory factory) : base(factory)
        {
            _repository = factory.New<IRepository<Account>>();
        }
        #endregion
   
        public async IAsyncEnumerable<ViewModels.Branches.GradingSystems.GradingSystemModel> QueryGradingSystems(ViewModels.QueryFilter queryFilter, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
        {
            // Listed navigation names are skipped during mapping so lazy loading does not pull
            // these collections for each grading system.
            var db = _repository.Of<GradingSystem>(true).WithLazyLoading(true);
            // Without include
            var ignores = new HashSet<string>(new List<string>(){"Discipline",
                         "Activity",
                         "BranchYear",
                         "HandledBy",
                         "BranchCenter",
                        "Certificates",
                           "Marks",
                         "MarkTypes",
                         "Pulses",
                         "Records",
                         "AuthorizedUsers",
                        "AuthorizedGuardians",
                        "Visitors",
                        "BackDoors",
                         "ShareUsers",
                         "ShareGuardians",
                         "ServiceLeaves",
                         "ServiceVisits",
                         "Logs",
                         "HealthProfiles",
                         "HealthProgresses",
                        "Enlistments",
                         "Membership",
                         "Acceptance",
                         "StudentProfile",
                           "GradeResults",
                           "Summoneds",
                        "Truants",
                        "Aborts",
                        "Improvements",
                         "Awards",
                         "Statements",
                           "Closings",
                           "Accountings",
                        "Annexes",
                        "Credits",
                        "Debts",
                        "Leads",
                         "Discounts",
                          "Abatements",
                        "Compounds",
                        "Depreciations",
                         "Enrollments",
                    });
            await foreach (var e in db.Query(queryFilter, token).ConfigureAwait(false))
            {
                // Each grading system is mapped and yielded as it is read, so callers can stream
                // results and cancel through the token.
                yield return e.MapTo<ViewModels.Branches.GradingSystems.GradingSystemModel>(ignores);
                
            }
        }

        public async Task<ViewModels.Branches.GradingSystems.GradingSystemModel> GetGradingSystem(ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            var db = _repository.Of<GradingSystem>(true).WithLazyLoading(true);
            // A missing EntityId falls back to Id.Empty.
            var e = await db.FirstAsync(queryFilter.EntityId ?? Id.Empty, token);
            return e.MapTo<ViewModels.Branches.GradingSystems.GradingSystemModel>();
        }

        public async Task<ViewModels.Branches.GradingSystems.GradingSystemModel> GetGradingSystemByEvent(Id eventId, CancellationToken token)
        {
            var db = _repository.Of<GradingSystem>(true).WithLazyLoading(true);
            // The event id is passed to the same id lookup as GetGradingSystem, with Id.Empty used
            // when it is null.
            var e = await db.FirstAsync(eventId ?? Id.Empty, token);
            return e.MapTo<ViewModels.Branches.GradingSystems.GradingSystemModel>();
        }

        public async Task<KeyValue<double, double>> Average(ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            // FirstAsync expects the student to exist; the average itself is computed from the
            // student's marks by MarksAverage using the same filter.
            var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(queryFilter.StudentId, token);
            return student.MarksAverage(queryFilter);
        }

        public async Task<KeyValue<double, double>> Gpa(ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            // Same lookup as Average, but the result comes from MarksGpa.
            var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(queryFilter.StudentId, token);
            return student.MarksGpa(queryFilter);
        }

        /// <summary>
        /// Computes the rank of a student based on the average score across the selected disciplines and activities.
        /// </summary>
        /// <param name="disciplineIds">IDs of the disciplines to include in the ranking. An empty array includes all disciplines.</param>
        /// <param name="activityIds">IDs of the marked activities to include in the ranking. An empty array includes all activities.</param>
        /// <param name="queryFilter">Query filter used to select students, branch, year, and center.</param>
        /// <param name="token">Cancellation token for the async operation.</param>
        /// <returns>
        /// A <see cref="StudentRank"/> describing the student's position among the ranked students.
        /// </returns>
        public async Task<StudentRank> Rank(Id[] disciplineIds, Id[] activityIds, ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            var db = _repository.Of<Account>(true).WithLazyLoading(true);

            // The ids are converted to nullable longs so they compare directly with the nullable
            // DisciplineId and ActivityId of scheduled events.
            var disciplineIdsLong = disciplineIds.Select(e => (long?)e).ToArray();
            var activityIdsLong = activityIds.Select(e => (long?)e).ToArray();
            // Branch, center and year default to Id.Empty when absent from the filter; the
            // enrollment is read before the marks query because its BranchYearId scopes the peer
            // group there.
            var enrollment = await _repository
                .Of<Enrollment>(true).WithLazyLoading(true)
                .WhereCond(new MacroCond()
                    .Branch(queryFilter.BranchId ?? Id.Empty)
                    .Center(queryFilter.CenterId ?? Id.Empty)
                    .Year(queryFilter.YearId ?? Id.Empty)
                )
                .FirstOrDefaultAsync(token);

            var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(queryFilter.StudentId, token);

            // Events for the branch, center and year are loaded whole and filtered in memory by
            // discipline and activity.
            var events = await _repository
                .Of<ScheduledEvent>(true).WithLazyLoading(true)
                .WhereCond(new MacroCond()
                    .Branch(queryFilter.BranchId ?? Id.Empty)
                    .Center(queryFilter.CenterId ?? Id.Empty)
                    .Year(queryFilter.YearId ?? Id.Empty))
                .Project(e => new { e.Id, e.DisciplineId, e.ActivityId })
                .ToArrayAsync(cancellationToken: token);

            // An empty discipline or activity array disables that filter, matching the documented
            // "empty includes all" rule.
            var scheduleIds = events
                .Where(e =>
                    (disciplineIdsLong.Length == 0 || disciplineIdsLong.Contains(e.DisciplineId)) &&
                    (activityIdsLong.Length == 0 || activityIdsLong.Contains(e.ActivityId)))
                .Select(e => e.Id)
                .ToArray();

            // Weighted average per student: sum(score × coeff) / sum(coeff), restricted to passed
            // marks on the selected events and to the branch year of the first matching
            // enrollment. For example, scores 12 (coeff 2) and 15 (coeff 1) give (24 + 15) / 3 =
            // 13. A zero total coefficient yields 0 instead of dividing by zero.
            var averages = await db.Etr<Mark, Enrollment, GradingCriterion, ScoreStats>()
                .Where((mark, en, gr) =>
                    mark.EventId != null && scheduleIds.Contains(mark.EventId.Value) &&
                    mark.Status == Status.Pass &&
                    en.BranchYearId == enrollment.BranchYearId)
                .WhereIn(
                    (mark, e, gr) => mark.EnrollmentId,
                    e => e.Id)
                .LeftJoin((mark, en, gr) => mark.GradingCriterionId, gr => gr.Id, (mark, enr, gr) => new
                {
                    EnrollmentId = mark.EnrollmentId,
                    EventId      = mark.EventId,
                    Score        = mark.IsP ? gr.Points : mark.Score,
                    Coeff        = mark.Event!.Coeff
                })
                .Group((e, en, gr) => en.StudentId)
                .Project(group => new
                {
                    StudentId = group.Key,
                    Average   = group.Sum(e => e.Coeff) == 0 ? 0 : group.Sum(e => (e.Score * e.Coeff)) / group.Sum(e => e.Coeff),
                })
                .AsNoTracking()
                .ToListAsync(token);

            // Descending order gives the top average rank 1; students with equal averages keep
            // their query order, so ties get distinct ranks.
            var ordered = averages.OrderByDescending(e => e.Average).ToList();
            var others = ordered.Where(e => !(e.StudentId == student.Id)).ToList();
            return new StudentRank(
                ordered.FindIndex(e => e.StudentId == student.Id) + 1,
                ordered.Count,
                others.Count == 0 ? 0 : others.Average(e => e.Average));
        }

        public async Task<Dictionary<Id, int>> RankByDiscipline(Id[] disciplineIds, Id[] activityIds, ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            var db = _repository.Of<Account>(true).WithLazyLoading(true);

            var disciplineIdsLong = disciplineIds.Select(e => (long?)e).ToArray();
            var activityIdsLong = activityIds.Select(e => (long?)e).ToArray();
            
            var enrollment = await _repository
                .Of<Enrollment>(true).WithLazyLoading(true)
                .WhereCond(new MacroCond()
                    .Branch(queryFilter.BranchId ?? Id.Empty)
                    .Center(queryFilter.CenterId ?? Id.Empty)
                    .Year(queryFilter.YearId ?? Id.Empty)
                )
                .Project(e => new
                {
                    YearId      = e.BranchYearId,
                    CenterId    = e.CenterId,
                    Branch      = queryFilter.BranchId
                })
                .FirstOrDefaultAsync(token);

            var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(queryFilter.StudentId, token);

            var schedules = await _repository
                .Of<ScheduledEvent>(true).WithLazyLoading(true)
                .WhereCond(new MacroCond()
                    .Branch(queryFilter.BranchId ?? Id.Empty)
                    .Center(queryFilter.CenterId ?? Id.Empty)
                    .Year(queryFilter.YearId ?? Id.Empty))
                .Where(e =>
                    (disciplineIdsLong.Length == 0 || disciplineIdsLong.Contains(e.DisciplineId)) &&
                    (activityIdsLong.Length == 0 || activityIdsLong.Contains(e.ActivityId)))
                .Project(e => new { e.Id, e.DisciplineId })
                .ToArrayAsync(cancellationToken: token);

            var ranks = new Dictionary<Id, int>();
            // Events are grouped by discipline, and each group runs its own aggregation query, so
            // the number of round trips grows with the number of disciplines.
            foreach (var (disciplineId, discScheduleIds) in schedules
                .GroupBy(e => e.DisciplineId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToArray()))
            {
                // Unlike Rank, this query is not restricted to the enrollment's branch year, so
                // peers come from every enrollment whose marks fall on these events.
                var stats = await db.Etr<Mark, Enrollment, GradingCriterion, ScoreStats>()
                    .Where((mark, e, gr) =>
                        mark.EventId != null && discScheduleIds.Contains(mark.EventId.Value) &&
                        mark.Status == Status.Pass)
                    .WhereIn(
                        (mark, e, gr) => mark.EnrollmentId,
                        e => e.Id)
                    .LeftJoin((mark, en, gr) => mark.GradingCriterionId, gr => gr.Id, (mark, enr, gr) => new
                    {
                        EnrollmentId = mark.EnrollmentId,
                        EventId      = mark.EventId,
                        Score        = mark.IsP ? gr.Points : mark.Score,
                        Coeff        = mark.Event!.Coeff
                    })
                    .Group((e, en, gr) => en.StudentId)
                    .Project(group => new
                    {
                        StudentId  = group.Key,
                        TotalScore = group.Sum(e => (e.Score * e.Coeff)),
                        TotalCoeff = group.Sum(e => e.Coeff),
                    })
                    .AsNoTracking()
                    .ToListAsync(token);

                // Per discipline the average is TotalScore / TotalCoeff, with 0 when TotalCoeff is
                // 0; ties keep query order.
                var averages = stats
                    .Select(e => new { e.StudentId, Average = e.TotalCoeff == 0 ? 0 : e.TotalScore / e.TotalCoeff })
                    .OrderByDescending(e => e.Average)
                    .ToList();
                // A student with no passed marks in this discipline gets 0, since FindIndex
                // returns -1; a null discipline id is stored under key 0.
                ranks[disciplineId ?? 0] = averages.FindIndex(e => e.StudentId == student.Id) + 1;
            }
            return ranks;
        }
    }
}
