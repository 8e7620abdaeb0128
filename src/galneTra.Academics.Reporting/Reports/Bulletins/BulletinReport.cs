/*
 * Builds a zip of student report cards for a selection of enrollments. GenerateAsync picks a
 * bulletin builder whose model name matches the filter's Search text. It narrows enrollments by
 * the most specific id the filter carries. It then loads the group, school, grading and current
 * term from the first enrollment. For each enrollment it gathers marks, an assiduity summary and a
 * rank into a BulletinContext, configures a newly resolved builder of the same model and packs one
 * file. All files are returned together in one zip named after the term id.
 */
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
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.Models.Shared;

namespace galneTra.Academics.Reporting.Reports.Bulletins;

/// <summary>
/// Offered for students and enrollments; each registered IBulletinBuilder is one layout that a
/// caller can choose by name.
/// </summary>
public class BulletinReport : ReportBase<IBulletinBuilder>
{
    /// <summary>
    /// Used to list model names and to choose the template; the builders that render files are
    /// resolved again through the factory for each enrollment.
    /// </summary>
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
    /// <summary>
    /// The report can be launched from a student record or from an enrollment record.
    /// </summary>
    public override EntityKind[] SupportedEntities => [EntityKind.Of<Student>(),EntityKind.Of<Academics.Models.Groups.Enrollment>()];

    /// <summary>
    /// The names a caller may pass in QueryFilter.Search, sorted so the list order stays stable
    /// whatever the registration order is.
    /// </summary>
    public override string[] SupportedModels
        => _builders
            .Select(b => b.ModelName)
            .Order()
            .ToArray();

    public override string Number { get; set; } = "Student.ReportCard";

    /// <summary>
    /// A Search value that matches no model name, compared case-insensitively, falls back to the
    /// first registered builder. With no builders at all it throws before any query runs.
    /// </summary>
    public override async Task<IActionResult> GenerateAsync(QueryFilter queryFilter, IProgress<int> progress, CancellationToken token)
    {
        // Select builder based on ModelName
        var builder = _builders.FirstOrDefault(e => string.Equals(e.ModelName, queryFilter.Search, StringComparison.OrdinalIgnoreCase))
                      ?? _builders.FirstOrDefault()
                      ?? throw new SystemException("No bulletin builder found");

        // Select enrollments: by group, else by enrollment, else by student, else by school, else
        // every enrollment the repository scope allows.
        IQueryable<Academics.Models.Groups.Enrollment> selection = _repository.Of<Academics.Models.Groups.Enrollment>()
            .Include(e => e.Group)
            .Include(e => e.Student).ThenInclude(e => e.Account);

        // The first id present wins and the rest are ignored: a filter with GroupId 5 and
        // StudentId 9 returns every enrollment of group 5, not just student 9's.
        selection = (queryFilter ?? throw new SystemException("QueryFilter is mandatory")).GroupId is Id groupId
            ? selection.Where(e => e.GroupId == (long)groupId)
            : queryFilter.EnrollmentId is Id enrollmentId
                ? selection.Where(e => e.Id == (long)enrollmentId)
                : queryFilter.StudentId is Id studentId
                    ? selection.Where(e => e.StudentId == (long)studentId)
                    : queryFilter.SchoolId is Id schoolId
                        ? selection.Where(e => e.Student.SchoolId == (long)schoolId)
                        : selection;

        // Materialised once, so the loop below works on a fixed list with Group, Student and
        // Account already loaded.
        var enrollments = await selection.ToListAsync(token);

        // Group, school and grading come from the first enrollment only and are reused for every
        // enrollment in the loop, so all selected enrollments are assumed to share one group and
        // school. An empty selection answers not found.
        var enrollment = enrollments.FirstOrDefault();
        // Returns before any school, grading or term lookup, so an empty selection does no further
        // database work.
        if (enrollment is null) return NotFound;
        var group = _mapper.Map<GroupModel>(enrollment!.Group);
        var schoolEntity = await _repository.Of<School>()
            .Include(e => e.Organization).ThenInclude(e => e.Principal)
            .FirstAsync(e => e.Id == enrollment.Student.SchoolId, token);
        var school = _mapper.Map<SchoolModel>(schoolEntity);
        // One grading scale per school, shared by every card in the zip.
        var grading = await _grading.FindBySchoolAsync(schoolEntity.Id, token);

        // The term holding today in the enrollment's campaign, else its first term; with neither
        // the method throws, so a report is never built without a term.
        var terms = await _repository.Of<Term>()
            .Where(e => e.CampaignId == enrollment.CampaignId)
            .OrderBy(e => e.StartOn)
            .ToListAsync(token);
        // Both bounds are inclusive. With terms ordered by StartOn, a date inside the second term
        // picks that term. A date between terms or after the last one falls back to the earliest
        // term.
        var term = terms.FirstOrDefault(e => e.StartOn <= DateTimeOffset.Now && DateTimeOffset.Now <= e.EndsOn)
                   ?? terms.FirstOrDefault()
                   ?? throw new IntegrityException("Missing temporal information to generate report", 9009, "Term", enrollment.Campaign?.Name);

        // An empty array means no discipline restriction; the activity filter is always empty
        // here.
        Id[] disciplineFilter = queryFilter.DisciplineId is Id disciplineId ? [disciplineId] : [];
        Id[] activityFilter = [];

        // Each entry pairs a file name with its content; the pairs become the zip entries.
        var files = new List<(string, byte[])>();
        foreach (var enrol in enrollments)
        {
            // A fresh builder per enrollment, so each file holds that student's card only.
            var enrolBuilder = _factory.New<IEnumerable<IBulletinBuilder>>()
                .First(e => e.ModelName == builder.ModelName);

            // Get marks of this enrollment
            var marks = new List<MarkModel>();
            // Marks are queried by student and group together, so marks the same student has in
            // another group are left out.
            await foreach (var mark in _marks.Query(new QueryFilter { StudentId = enrol.StudentId, GroupId = enrol.GroupId }, token))
            {
                marks.Add(mark);
            }

            // Apply discipline filter if specified
            if (disciplineFilter.Length > 0)
            {
                // Keeps only marks whose DisciplineId equals the requested discipline. The same
                // filter is passed to Rank, so the rank and the listed marks cover the same
                // disciplines.
                marks = marks
                    .Where(m => disciplineFilter.Contains(m.DisciplineId))
                    .ToList();
            }

            // Get assiduity data for this enrollment
            var assiduitySummary = await _assiduity.TrySummarizeAsync(enrol.Id, 0, term.Id, token);

            var context = new BulletinContext
            {
                Student = _mapper.Map<StudentModel>(enrol.Student),
                Photo = await GetFile(enrol.Student.Account?.PhotoId, token),
                Marks = marks,
                Assiduity = assiduitySummary,
                Ranks =
                [
                    new RankContext
                    {
                        // The context holds a single rank entry, for the chosen term of this
                        // enrollment's campaign.
                        CampaignId = enrol.CampaignId,
                        TermId = term.Id,
                        Name = term.Name,
                        Rank = await _grading.Rank(disciplineFilter, activityFilter,
                            new QueryFilter { StudentId = enrol.StudentId, GroupId = enrol.GroupId }, token)
                    }
                ]
            };

            // The grading, filters, school, group and logo are the same for every enrollment. They
            // are set again on each new builder because each builder starts unconfigured.
            enrolBuilder.With(grading).With(activityFilter, disciplineFilter);
            enrolBuilder.With(school).With(group);
            enrolBuilder.With(await GetFile(schoolEntity.LogoId, token));
            // The current request's query string is passed as builder options; with no HttpContext
            // the builder receives null.
            enrolBuilder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

            // Build bulletin file
            var file = await enrolBuilder.BuildAndPackAsync(term.Id, context, token);
            // Entry names come from the builder; two cards with the same name would give duplicate
            // zip entries.
            files.Add((file.Name, file.Content));
        }

        // The zip name carries only the term id, so term 12 yields "Bulletins-12.zip" whatever
        // group or school was selected.
        return await files.ToZipFileContentResultAsync($"Bulletins-{term.Id}.zip", token);
    }
}
