/*
 * Renders student report cards as a PDF. Callers register one BulletinContext per student with
 * Add, set the activity and discipline id orderings and the grading system through the With
 * overloads, and then call GetImage. GetImage returns an empty array unless some context has
 * marks; otherwise the base builder lays out the document and calls ComposeBody. ComposeBody gives
 * each context that has a student its own page: an intro, a marks grid, a term average and rank
 * block, and a signature pinned to the page foot. ComposeMarks sizes each activity's columns the
 * same way in three places, and the grid stays aligned only while they agree.
 */
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using Humanizer;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Reports.Bulletins.Models;

public class BulletinBuilderSimple(ExportSettings settings)
    : PdfBuilder<MarkModel, BulletinBuilderSimple>(settings), IBulletinBuilder
{
    /// <summary>
    /// One entry per student bulletin, and pages follow the set's enumeration order. Adding a
    /// context that the set considers equal to an existing one keeps only one of them.
    /// </summary>
    private readonly HashSet<BulletinContext>
        _contexts = [];

    /// <summary>
    /// Stays null until With(GradingSystemModel) is called. ComposeMarks reads it for alignment and
    /// grading, so it must be set before GetImage whenever any context has marks.
    /// </summary>
    private GradingSystemModel _gradingSystem = null!;

    /// <summary>
    /// Ordering keys for activity columns. An activity id not in this array gets Array.IndexOf -1,
    /// so it sorts before every listed id.
    /// </summary>
    private Id[] _activities = [];

    /// <summary>
    /// Ordering keys for discipline rows, with the same -1 rule for ids that are not listed.
    /// </summary>
    private Id[] _disciplines = [];

    public override string ModelName => R.Simple;

    public IBulletinBuilder Add(BulletinContext context)
    {
        _contexts.Add(context);
        return this;
    }

    public IBulletinBuilder With(Id[] activities,
        Id[] disciplines)
    {
        _activities = activities;
        _disciplines = disciplines;
        return this;
    }

    public IBulletinBuilder With(GradingSystemModel gradingSystem)
    {
        _gradingSystem = gradingSystem;
        return this;
    }

    public override byte[] GetImage()
    {
        // A context with null Marks counts as having none. With no marks anywhere, an empty byte
        // array comes back instead of a document.
        if (!_contexts.Any(c => c.Marks?.Count > 0)) return [];

        return base.GetImage();
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(5)
            .Column(column =>
            {
                column.Spacing(2);
                foreach (var context in _contexts)
                {
                    var student = context.Student;
                    // Null marks become an empty list so the Count check below can skip the grid
                    // without a null test.
                    var studentMarks = context.Marks?.ToList() ??
                                       [];

                    // Picks the term-wide rank: TermId must be set and DisciplineId null, which
                    // excludes per-discipline ranks. The first match wins, and if there is none
                    // the average block is omitted.
                    var term = context.Ranks?.FirstOrDefault(r =>
                        r is { TermId: not null, DisciplineId: null });
                    var rank = term?.Rank;

                    // A context without a student produces nothing, not even a page break.
                    if (student != null)
                    {
                        column.Item()
                            .Element(e => ComposeIntro(
                                e,
                                student,
                                title: R
                                    .Student_Report_Card));

                        if (studentMarks.Count > 0)
                            column.Item()
                                .Element(e => ComposeMarks(
                                    e,
                                    studentMarks));

                        if (rank != null)
                            column.Item()
                                .Element(e => ComposeAvg(
                                    e, rank));

                        // Extend stretches this item over the remaining page height, so
                        // AlignBottom puts the signature at the foot of the page. The
                        // null-conditional chain passes null on when the principal or position is
                        // missing.
                        column
                            .Item()
                            .Extend()
                            .AlignBottom()
                            .AlignCenter()
                            .Element(e => ComposeSigning(
                                e,
                                School.Organization
                                    ?.Principal
                                    ?
                                    .JobPosition
                                    ?.Name));

                        // Breaks between students only, comparing against the final element of the
                        // set's enumeration so that no blank trailing page is added.
                        if (context != _contexts.Last())
                            column.Item()
                                .PageBreak();
                    }
                }
            });
    }

    private void ComposeAvg(IContainer container,
        StudentRank rank)
    {
        container.AlignRight()
            .Table(table =>
            {
                table.ColumnsDefinition(columns =>
                {
                    // Fixed widths in points: 200 for the label column, 70 for the value column.
                    columns.ConstantColumn(200);
                    columns.ConstantColumn(70);
                });

                //Overall

                table.Cell()
                    .Element(TableKeyCellStyle)
                    .Text(rank.AverageMethod.Humanize());

                table.Cell()
                    .Element(TableValueCellStyle)
                    .Text(rank.Avg)
                    .SemiBold();

                // GetOption is given true as its fallback. The rank row and the first and last
                // averages appear unless the option turns them off.
                if (GetOption("show_rank",
                        true))
                {
                    table.Cell()
                        .Element(TableKeyCellStyle)
                        .Text(R.Rank);

                    // Shows position over class size, e.g. rank 3 of 40 students prints "3 / 40".
                    table.Cell()
                        .Element(TableValueCellStyle)
                        .Text(
                            $"{rank.Rank} / {rank.TotalStudents}")
                        .SemiBold();

                    /* Averages */
                    table.Cell()
                        .Element(TableKeyCellStyle)
                        .Text(string.Format(
                            R
                                .Avg__0__of_the_first_ranked_student,
                            rank.AverageMethod.Humanize()));

                    table.Cell()
                        .Element(TableValueCellStyle)
                        .Text(rank.AvgFirst);

                    table.Cell()
                        .Element(TableKeyCellStyle)
                        .Text(string.Format(
                            R
                                .Avg__0__of_the_last_ranked_student,
                            rank.AverageMethod.Humanize()));

                    table.Cell()
                        .Element(TableValueCellStyle)
                        .Text(rank.AvgLast);
                }
            });
    }

    private void ComposeMarks(IContainer container,
        IReadOnlyCollection<MarkModel> marks)
    {
        // Anonymous types compare all four fields, so a discipline gives one entry per activity
        // name (and weight) it has marks in. The rows below later collapse these entries by name.
        // OrderBy is stable, so entries with the same index keep their input order.
        var disciplines = marks.Select(e =>
                new
                {
                    discipline = e.Discipline.Name,
                    weight = e.Weight,
                    activity = e.Schedule.Activity.Name,
                    di = e.DisciplineId
                })
            .Distinct()
            .OrderBy(d => Array.IndexOf(_disciplines,
                d.di))
            .ToList();

        // Sorting newest first before the stable OrderBy means activities missing from _activities
        // (index -1) lead the list in newest-first order. Distinct keeps the first, newest
        // occurrence. Activities with empty names get no column.
        var activities = marks
            .OrderByDescending(e => e.ExamDate)
            .Select(e => new
            {
                name = e.Schedule.Activity.Name,
                ai = e.ActivityId
            })
            .Where(e => !e.name.IsEmpty())
            .Distinct()
            .OrderBy(a => Array.IndexOf(_activities,
                a.ai))
            .Select(a => a.name)
            .ToList();

        // Counts the activity cells in one row. Each activity is as wide as the most marks any
        // single discipline has in it. Example: Math with two marks in A, French with one mark in
        // A and Math with one in B gives 2 + 1 = 3.
        uint TotalActivityNames()
        {
            uint total = 0;
            foreach (var activity in activities)
            {
                uint span = 0;
                foreach (var discipline in disciplines.Where(d =>
                             d.activity == activity))
                    span = Math.Max(span,
                        checked((uint)marks.Count(e =>
                            e.Schedule.Activity.Name ==
                            activity &&
                            e.Discipline.Name ==
                            discipline.discipline)));

                // Checked arithmetic throws OverflowException instead of wrapping to a small
                // column count.
                total = checked(total + span);
            }

            return total;
        }

        const float lineSpacing = 5;

        container.BorderBottom(1)
            .BorderColor(BorderColor)
            .Background(BackgroundColor)
            .Padding(5)
            .Table(table =>
            {
                // Columns

                table.ColumnsDefinition(columns =>
                {
                    // Discipline name and credits come first, then one column per activity slot,
                    // then average and appreciation, so the grid has TotalActivityNames() + 4
                    // columns.
                    columns.RelativeColumn(4);
                    columns.RelativeColumn(2);

                    /* Activities */
                    for (var i = 0; i < TotalActivityNames();
                         ++i)
                        columns.RelativeColumn(2);

                    //Average
                    columns.RelativeColumn(2);

                    // Appreciations
                    columns.RelativeColumn(3);
                });

                /* Header */
                table.Header(header =>
                {
                    header.Cell()
                        .Text(R.Disciplines)
                        .SemiBold();

                    header.Cell()
                        .AlignRight()
                        .Text(R.Credits)
                        .SemiBold();

                    foreach (var activity in
                             activities)
                    {
                        // The most marks one discipline has in this activity, the same value
                        // TotalActivityNames uses. marks is never empty here because ComposeBody
                        // only calls this when Count > 0, so Max has input.
                        var columnSpan = marks
                            .Max(e => marks.Count(v =>
                                v.Discipline.Name ==
                                e.Discipline.Name &&
                                v.Schedule.Activity.Name ==
                                activity));

                        header.Cell()
                            .ColumnSpan((uint)columnSpan)
                            .BorderLeft(1)
                            .BorderRight(1)
                            .BorderColor(BorderColor)
                            .AlignCenter()
                            .Text(activity)
                            .SemiBold();
                    }

                    /* Average */

                    if (_gradingSystem.AverageMethod == GradeAverageMethod.Avg)
                        header.Cell()
                            .AlignCenter()
                            .Text(R.Avg_)
                            .SemiBold();
                    else
                        header.Cell()
                            .AlignCenter()
                            .Text(R.Gpa)
                            .SemiBold();

                    /* Appreciations */
                    header.Cell()
                        .AlignCenter()
                        .Text(R.Appreciations)
                        .SemiBold();

                    // A full-width separator under the header. Its span must equal the column
                    // count defined above.
                    header.Cell()
                        .ColumnSpan(TotalActivityNames() + 4)
                        .PaddingVertical(lineSpacing)
                        .BorderBottom(1)
                        .BorderColor(Colors.Black);
                });

                // One row per discipline name. DistinctBy keeps the first entry in discipline
                // order, so the credits shown come from that entry's weight.
                foreach (var discipline in
                         disciplines.DistinctBy(d => d
                             .discipline))
                {
                    table.Cell()
                        .BorderTop(1)
                        .BorderBottom(1)
                        .BorderRight(1)
                        .BorderColor(BorderColor)
                        .Padding(2)
                        .PaddingVertical(lineSpacing)
                        .Text(discipline.discipline);

                    table.Cell()
                        .Element(CellStyle)
                        .AlignRight()
                        .Text(discipline.weight.ToString());

                    // Every mark of this discipline, oldest first. The list feeds both the
                    // per-activity cells and the average.
                    var grades = marks
                        .Where(e =>
                            e.Discipline.Name ==
                            discipline.discipline)
                        .OrderBy(e => e.ExamDate)
                        .ToList();

                    foreach (var activity in
                             activities)
                    {
                        /* Mark Template to fill in disciplines where marks could not be found, fallback filler */
                        var sampleMarks = grades
                            .Where(e =>
                                e.Schedule.Activity.Name ==
                                activity)
                            .ToList();

                        // Recomputes this activity's width as the largest per-discipline mark
                        // count, matching the header span and TotalActivityNames.
                        var columnSpan = marks
                            .Where(e =>
                                e.Schedule.Activity.Name ==
                                activity)
                            .GroupBy(e => e.Discipline.Name)
                            .Max(e => e.Count());

                        // The number of cells this discipline lacks in the activity. Example:
                        // width 2 with one French mark gives one filler.
                        var templates =
                            columnSpan - sampleMarks.Count;

                        // Empty fillers go before the real marks so every following cell stays in
                        // its column. Without them, later cells would shift left into the wrong
                        // activities.
                        for (var i = 0; i < templates; ++i)
                            table.Cell();

                        foreach (var grade in sampleMarks)
                        {
                            // The plain-average system right-aligns scores like numbers; any other
                            // method centres them.
                            if (_gradingSystem
                                    .AverageMethod == GradeAverageMethod.Avg)
                                table
                                    .Cell()
                                    .Element(CellStyle)
                                    .AlignRight()
                                    .Text(
                                        grade.ScoreString);
                            else
                                table
                                    .Cell()
                                    .Element(CellStyle)
                                    .AlignCenter()
                                    .Text(
                                        grade.ScoreString);
                        }
                    }

                    // An unweighted mean of every mark the discipline has, across all activities.
                    // grades is never empty, because the discipline came from marks. Grade turns
                    // the mean into the display string and the appreciation text.
                    var (gradeString, appreciation) =
                        _gradingSystem.Grade(grades
                            .Average(e => e.Score));

                    if (_gradingSystem.AverageMethod == GradeAverageMethod.Avg)
                        table.Cell()
                            .Element(CellStyle)
                            .AlignRight()
                            .Text(gradeString);
                    else
                        table.Cell()
                            .Element(CellStyle)
                            .AlignCenter()
                            .Text(gradeString);

                    table
                        .Cell()
                        .Padding(2)
                        .PaddingVertical(lineSpacing)
                        .AlignCenter()
                        .Text(appreciation)
                        .Italic();
                }
            });
    }

    /// <summary>
    /// Label-cell style shared with ComposeAvg. The paddings add up: 7 on the left, 2 on the right
    /// and 7 top and bottom.
    /// </summary>
    internal static IContainer TableKeyCellStyle(IContainer element)
    {
        return element.BorderHorizontal(1)
            .BorderTop(1)
            .BorderBottom(1)
            .BorderColor(Colors.Grey.Lighten3)
            .PaddingLeft(5)
            .Padding(2)
            .PaddingVertical(5)
            .AlignLeft()
            .FontFamilyFallback();
    }

    /// <summary>
    /// Value-cell style: a half-width left border separates it from its label, and values sit
    /// right-aligned and vertically centred.
    /// </summary>
    internal static IContainer TableValueCellStyle(IContainer element)
    {
        return element.BorderHorizontal(1)
            .BorderColor(Colors.Grey.Lighten3)
            .BorderLeft(0.5f)
            .Padding(5)
            .AlignMiddle()
            .AlignRight()
            .FontFamilyFallback();
    }
}
