using Microsoft.EntityFrameworkCore;
using Humanizer;
using AutoMapper;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.Models.Shared;
using System.Collections.Concurrent;
using galneTra.Platform.Standard.Models.Shared;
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
            await foreach (var e in db.Query(queryFilter).AsAsyncEnumerable().WithCancellation(token).ConfigureAwait(false))
            {
                // Each grading system is mapped and yielded as it is read, so callers can stream
                // results and cancel through the token.
                yield return Map<ViewModels.Branches.GradingSystems.GradingSystemModel>(e);
                
            }
        }

        public async Task<ViewModels.Branches.GradingSystems.GradingSystemModel> GetGradingSystem(ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            var db = _repository.Of<GradingSystem>(true).WithLazyLoading(true);
            // A missing EntityId falls back to Id.Empty.
            var gradingSystem = await db.FirstAsync(queryFilter.EntityId ?? Id.Empty, token);
            return Map<ViewModels.Branches.GradingSystems.GradingSystemModel>(gradingSystem!);
        }

        /// <summary>
        /// The grading system of the school's tracks (the first track that has an education system).
        /// </summary>
        public async Task<ViewModels.Branches.GradingSystems.GradingSystemModel> FindBySchoolAsync(Id schoolId, CancellationToken token)
        {
            var gradingSystem = await _repository.Of<Track>(true)
                .Where(t => t.SchoolId == (long)schoolId && t.EducationSystem != null)
                .OrderBy(t => t.Id)
                .Select(t => t.EducationSystem.GradingSystem)
                .FirstAsync(token);
            return Map<ViewModels.Branches.GradingSystems.GradingSystemModel>(gradingSystem!);
        }

        public async Task<ViewModels.Branches.GradingSystems.GradingSystemModel> GetGradingSystemByEvent(Id eventId, CancellationToken token)
        {
            var db = _repository.Of<GradingSystem>(true).WithLazyLoading(true);
            // The event id is passed to the same id lookup as GetGradingSystem, with Id.Empty used
            // when it is null.
            var gradingSystem = await db.FirstAsync(eventId, token);
            return Map<ViewModels.Branches.GradingSystems.GradingSystemModel>(gradingSystem!);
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
        public async IAsyncEnumerable<StudentRank> Avg(ViewModels.QueryFilter queryFilter, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
        {
            // One entry per enrollment of the group and term, ranked by weighted average.
            var averages = await Averages([], [], queryFilter.GroupId, queryFilter.CampaignId, token);
            var enrollments = await _repository.Of<Enrollment>(true)
                .Where(e => e.GroupId == queryFilter.GroupId && (queryFilter.CampaignId == null || e.CampaignId == queryFilter.CampaignId))
                .Select(e => new { e.Id, e.StudentId, Group = e.Group.Name })
                .ToListAsync(token);
            foreach (var enrollment in enrollments)
            {
                var index = averages.FindIndex(e => e.StudentId == enrollment.StudentId);
                yield return new StudentRank
                {
                    EnrollmentId = enrollment.Id,
                    Group = enrollment.Group,
                    TotalStudents = averages.Count,
                    Rank = index + 1,
                    Avg = index < 0 ? string.Empty : $"{averages[index].Average:0.##}",
                    AvgFirst = averages.Count == 0 ? null : $"{averages[0].Average:0.##}",
                    AvgLast = averages.Count == 0 ? null : $"{averages[^1].Average:0.##}",
                    AvgClass = averages.Count == 0 ? null : $"{averages.Average(e => e.Average):0.##}",
                };
            }
        }

        /// <summary>
        /// Computes the rank of a student based on the average score across the selected disciplines and activities.
        /// </summary>
        /// <param name="disciplineIds">IDs of the disciplines to include in the ranking. An empty array includes all disciplines.</param>
        /// <param name="activityIds">IDs of the marked activities to include in the ranking. An empty array includes all activities.</param>
        /// <param name="queryFilter">Query filter used to select the student, group and term.</param>
        /// <param name="token">Cancellation token for the async operation.</param>
        public async Task<StudentRank> Rank(Id[] disciplineIds, Id[] activityIds, ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            // The peers are the students enrolled in the same group and term as the student's
            // first matching enrollment.
            var enrollment = await _repository.Of<Enrollment>(true)
                .Where(e => e.StudentId == queryFilter.StudentId
                            && (queryFilter.GroupId == null || e.GroupId == queryFilter.GroupId)
                            && (queryFilter.CampaignId == null || e.CampaignId == queryFilter.CampaignId))
                .FirstOrDefaultAsync(token);
            var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(queryFilter.StudentId, token);

            var ordered = await Averages(disciplineIds, activityIds, enrollment?.GroupId, enrollment?.CampaignId, token);
            // Descending order gives the top average rank 1; students with equal averages keep
            // their query order, so ties get distinct ranks.
            var others = ordered.Where(e => !(e.StudentId == student!.Id)).ToList();
            return new StudentRank
            {
                EnrollmentId = enrollment?.Id ?? Id.Empty,
                Rank = ordered.FindIndex(e => e.StudentId == student!.Id) + 1,
                TotalStudents = ordered.Count,
                AvgClass = $"{(others.Count == 0 ? 0 : others.Average(e => e.Average)):0.##}",
            };
        }

        public async Task<Dictionary<Id, int>> RankByDiscipline(Id[] disciplineIds, Id[] activityIds, ViewModels.QueryFilter queryFilter, CancellationToken token)
        {
            var enrollment = await _repository.Of<Enrollment>(true)
                .Where(e => e.StudentId == queryFilter.StudentId
                            && (queryFilter.GroupId == null || e.GroupId == queryFilter.GroupId)
                            && (queryFilter.CampaignId == null || e.CampaignId == queryFilter.CampaignId))
                .FirstOrDefaultAsync(token);
            var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(queryFilter.StudentId, token);

            var disciplines = disciplineIds.Length > 0
                ? disciplineIds.Select(e => (long?)e).ToArray()
                : await _repository.Of<Schedule>(true).Where(e => e.DisciplineId != null).Select(e => e.DisciplineId).Distinct().ToArrayAsync(token);

            var ranks = new Dictionary<Id, int>();
            // Each discipline runs its own aggregation query, so the number of round trips grows
            // with the number of disciplines. A student with no marks in a discipline gets 0.
            foreach (var disciplineId in disciplines)
            {
                var averages = await Averages([disciplineId ?? 0], activityIds, enrollment?.GroupId, enrollment?.CampaignId, token);
                ranks[disciplineId ?? 0] = averages.FindIndex(e => e.StudentId == student!.Id) + 1;
            }
            return ranks;
        }

        // Weighted average per student: sum(score × weight) / sum(weight), over the marks of the
        // selected schedules given to students enrolled in the group and term, best first. For
        // example, scores 12 (weight 2) and 15 (weight 1) give (24 + 15) / 3 = 13. A zero total
        // weight yields 0 instead of dividing by zero.
        private async Task<List<(long StudentId, double Average)>> Averages(Id[] disciplineIds, Id[] activityIds, long? groupId, long? campaignId, CancellationToken token)
        {
            var disciplineIdsLong = disciplineIds.Select(e => (long?)e).ToArray();
            var activityIdsLong = activityIds.Select(e => (long?)e).ToArray();
            var studentIds = _repository.Of<Enrollment>(true)
                .Where(e => (groupId == null || e.GroupId == groupId) && (campaignId == null || e.CampaignId == campaignId))
                .Select(e => e.StudentId);
            var stats = await _repository.Of<Mark>(true)
                .Where(mark => studentIds.Contains(mark.StudentId)
                               && (disciplineIdsLong.Length == 0 || disciplineIdsLong.Contains(mark.Schedule!.DisciplineId))
                               && (activityIdsLong.Length == 0 || activityIdsLong.Contains(mark.Schedule!.ActivityId)))
                .GroupBy(mark => mark.StudentId)
                .Select(group => new
                {
                    StudentId = group.Key,
                    TotalScore = group.Sum(e => e.Score * e.Weight),
                    TotalWeight = group.Sum(e => e.Weight),
                })
                .AsNoTracking()
                .ToListAsync(token);
            return stats
                .Select(e => (e.StudentId, Average: e.TotalWeight == 0 ? 0 : e.TotalScore / e.TotalWeight))
                .OrderByDescending(e => e.Average)
                .ToList();
        }
    }
}
