using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.Schools;
using galneTra.Academics.Studies.Branches;
using galneTra.Academics.Studies.Evaluations;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.API.Extensions;
using galneTra.Platform.Standard.Models.Exceptions;
using galneTra.Platform.Standard.Models.Extensions;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Portal.Sdk.Dtos;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Extensions;
using galneTra.Academics.Models.Shared;

namespace galneTra.Academics.Reporting.Reports.Bulletins;

public class BulletinReport : ReportBase<IBulletinBuilder>
{
    private readonly IEnumerable<IBulletinBuilder> _builders;
    private readonly SchoolController _schools;
    private readonly StudentController _students;
    private readonly GroupController _groups;
    private readonly MarkController _marks;
    private readonly IGradingService _grading;
    private readonly AssiduityController _assiduity;

    public BulletinReport(IEnumerable<IBulletinBuilder> builders
        , SchoolController schools
        , StudentController students
        , GroupController groups
        , MarkController marks
        , IGradingService grading
        , AssiduityController assiduity
        , Factory factory)
        : base(factory)
    {
        _builders = builders;
        _schools = schools;
        _students = students;
        _groups = groups;
        _marks = marks;
        _grading = grading;
        _assiduity = assiduity;
    }

    public override string Name => R.Student_Report_Card;
    public override string Description => R.Student_Report_Card;
    public override EntityKind[] SupportedEntities => [EntityKind.Of<Student>(),EntityKind.Of<Models.Groups.Enrollment>()];

    public override string[] SupportedModels
        => _builders
            .Select(b => b.ModelName)
            .Order()
            .ToArray();

    public override string Number { get; set; } = "Student.ReportCard";

    public override async Task<IActionResult> GenerateAsync(QueryFilter queryFilter, IProgress<int> progress, CancellationToken token)
    {
        // Select builder based on ModelName
        var builder = _builders.FirstOrDefault(e => e.ModelName == queryFilter.Search)
                      ?? _builders.FirstOrDefault()
                      ?? throw new SystemException("No bulletin builder found");

        // Select enrollments
        var enrollments = (queryFilter
                           ?? throw new SystemException("QueryFilter is mandatory"))
            .Into(_groups)
            .As<QueryFilter<GroupFilter>>()
            .Select(e => e.Id)
            .FirstOrDefault() is Id groupId
            ? (await _groups.ListEnrollmentsAsync(groupId, token)).Into(_groups)
            : // by actual enrollment
              (queryFilter)
              .Into(_groups)
              .As<QueryFilter<EnrollmentFilter>>()
              .Select(e => e.Id)
              .Where(e => e != default)
              .Distinct()
              .ToArray() is Id[] enrollmentIds && enrollmentIds.Length > 0
                ? (await _groups.ListEnrollmentsAsync(enrollmentIds, token)).Into(_groups)
                : // by student
                  (queryFilter)
                  .Into(_groups)
                  .As<QueryFilter<StudentFilter>>()
                  .Select(e => e.Id)
                  .Distinct()
                  .ToArray() is Id[] studentIds && studentIds.Length > 0
                    ? (await _groups.ListEnrollmentsByStudentAsync(studentIds, token)).Into(_groups)
                    : // by school
                      (queryFilter)
                      .Into(_groups)
                      .As<QueryFilter<SchoolFilter>>()
                      .Select(e => e.Id)
                      .Distinct()
                      .ToArray() is Id[] schoolIds && schoolIds.Length > 0
                        ? (await _groups.ListEnrollmentsBySchoolAsync(schoolIds[0], token)).Into(_groups)
                        : // default: current scope school
                          (await _groups.ListEnrollmentsBySchoolAsync(default, token)).Into(_groups);

        Campaign? campaign = null;
        List<Term> terms = [];
        // An explicit term wins; otherwise the first term of the current campaign is used, and
        // with neither the method throws, so a report is never built without a term.
        var term = (queryFilter)
            .Into(_groups)
            .As<QueryFilter<TermFilter>>()
            .Select(e => e.Id)
            .Distinct()
            .ToArray() is Id[] termIds &&
            await _groups.FindTermAsync(termIds, token) is Term explicitTerm
                ? explicitTerm
                // when no term chosen, use campaign as scope temporal frame
                : (campaign = await _groups.FindCampaignAsync(default, token)) is not null &&
                  (terms = await _groups.ListGroupTermsAsync(campaign.Id, token)) is not null &&
                  terms.FirstOrDefault() is Term groupTerm
                    ? groupTerm
                    : throw new IntegrityException("Missing temporal information to generate report", 9009, "Term", campaign?.Model?.Name);

        // Group, school and grading come from the first enrollment only and are reused for every
        // enrollment in the loop, so all selected enrollments are assumed to share one group and
        // school. An empty selection fails here.
        var enrollment = enrollments.FirstOrDefault();
        var group = await _groups.FindGroupAsync(enrollment!.GroupId, token);
        var school = await _schools.FindSchoolAsync(enrollment.Group.SchoolId, token);
        var grading = await _grading.FindBySchoolAsync(enrollment.Group.SchoolId, token);

        var disciplineFilter = (queryFilter)
            .Into(_groups)
            .As<QueryFilter<StudyDisciplineFilter>>()
            .Select(e => e.Id)
            .Distinct()
            .ToArray();
        var activityFilter = (queryFilter)
            .Into(_groups)
            .As<QueryFilter<StudyActivityFilter>>()
            .Select(e => e.Id)
            .Distinct()
            .ToArray();

        // If the builder exposes a date window setter (TeacherBulletinBuilder),
        // forward the QueryFilter.From/To so SQL-side filtering matches the UI
        // semantics of "From - To" instead of filtering in memory.
        if (builder is TeacherBulletinBuilder teacherBuilder)
        {
            teacherBuilder.SetWindow(queryFilter.From, queryFilter.To);
        }

        // One (name, content) entry per enrollment; the list becomes the zip returned at the end.
        var files = new List<(string, byte[])>();
        foreach (var enrol in enrollments)
        {
            // Build bulletin context

            BulletinContext context = new BulletinContext();
            // The school is fetched again per enrollment and stored as a SchoolModel, while the
            // school found before the loop supplies only its Id.
            context.Schools[school!.Id] =
                (await _schools.FindSchoolAsync(school!.Id, token)).As<School, SchoolModel>(_schools);
            context.Groups[group!.Id] = group;
            // Every enrollment must carry a StudentId; a null one throws here and stops the whole
            // batch.
            context.Students[enrol.StudentId!.Value] =
                (await _students.FindStudentAsync(enrol.StudentId.Value, token)).As<Student, StudentModel>(_students);
            context.Enrollments[enrol.Id] = enrol;
            context.Grading = grading;

            // Get marks of this enrollment
            var marks = (await _marks.ListBySchoolAsync(school.Id, token))
                .Where(m => m.EnrollmentId == enrol.Id &&
                                m.GroupId == enrol.GroupId &&
                                m.SchoolId == school.Id)
                .ToList();

            // Apply discipline filter if specified
            if (disciplineFilter.Length > 0)
            {
                marks = marks
                    .Where(m => disciplineFilter.Contains(m.DisciplineId))
                    .ToList();
            }
            // Apply activity filter if specified
            if (activityFilter.Length > 0)
            {
                marks = marks
                    .Where(m => activityFilter.Contains(m.ActivityId))
                    .ToList();
            }

            context.Marks[enrol.Id] = marks;

            // Get assiduity data for this enrollment
            var assiduitySummary = await _assiduity.TrySummarizeAsync(enrol.Id, 0, term.Id, token);
            context.Assiduity[enrol.Id] = assiduitySummary;

            // Collect marks to calculate ranking
            var allMarksForRanking = new Dictionary<Id, List<MarkModel>>();
            // terms is filled only when no term was chosen in the filter; with an explicit term
            // this loop does not run and no rank is added.
            foreach (var rankingTerm in terms)
            {
                var enrolmentMarks = (await _marks.ListBySchoolAsync(school.Id, token))
                    .Where(m => m.GroupId == enrol.GroupId &&
                            m.EnrollmentId == enrol.Id &&
                            m.SchoolId == school.Id)
                    .ToList();
                allMarksForRanking[enrol.Id] = enrolmentMarks;
            }
            if (allMarksForRanking.Any())
            {
                var enrolmentMarks = allMarksForRanking[enrol.Id];
                // The rank is computed from this enrollment's marks alone, with an empty second
                // argument, and is built from the unfiltered marks rather than the
                // discipline/activity-filtered ones.
                var rank = MarkHelper.CalculateStudentRank(enrolmentMarks, []);
                // TryAdd keeps any rank already stored under this Id and does not throw on a
                // duplicate key.
                context.Ranks.TryAdd(enrol.Id, rank);
            }

            // Build bulletin file
            var file = await builder.BuildAndPackAsync(term.Id, context, token);
            files.Add((file.Name, file.Content));
        }

        // The zip name carries only the term Id, so every batch for the same term gets the same
        // file name.
        return await files.ToZipFileContentResultAsync($"Bulletins-{term.Id}.zip", token);
    }
}
