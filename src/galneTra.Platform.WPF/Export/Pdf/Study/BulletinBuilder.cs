/*
 * Builds one PDF holding a report card page for each registered student. Callers supply students
 * with their marks, a rank per student and a grading system through the fluent Add and With
 * methods, then call GetImage. ComposeBody takes the students in the order they were added and
 * lays out, for each one, the intro, the marks grid, the average and rank table and the signature
 * block. The marks grid works out its grade columns from the activities and the largest number of
 * marks any discipline has in each activity. Ranks and the grading system must be supplied before
 * rendering, because both are read without checks.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Server;
using Humanizer;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Study;

/// <summary>
/// The builder for reports.
/// </summary>
public class BulletinBuilder : PdfBuilder<MarkModel, BulletinBuilder> {
    /// <summary>
    /// Set only through With. It chooses the grade cell alignment and the average header, and turns
    /// each discipline's mean score into the average and appreciation cells.
    /// </summary>
    private GradingSystemModel _gradingSystem;
    private readonly List<MarkModel> _marks = [];
    /// <summary>
    /// Page order follows the order of insertion, and Add keeps each student Id here only once.
    /// </summary>
    private readonly List<StudentModel> _students = [];
    /// <summary>
    /// Keyed by student Id. A later rank for the same student replaces the earlier one.
    /// </summary>
    private Dictionary<Id, StudentRank> _ranks = [];

    /// <inheritdoc />
    public BulletinBuilder(WpfSettings settings) : base(settings) { }

    /// <inheritdoc />
    private protected override void ComposeBody(IContainer container) {
        container.PaddingVertical(20)
            .Column(column => {
                column.Spacing(5);
                foreach (StudentModel student in _students) {
                    // Marks are stored in one shared list, so each page selects its own marks by
                    // StudentId.
                    List<MarkModel> studentMarks = _marks.Where(e => e.StudentId == student.Id).ToList();
                    column.Item().Element(e => ComposeIntro(e, student, null, Lang.Student_Report_Card));
                    column.Item().Element(e => ComposeMarks(e, studentMarks));
                    // The dictionary indexer throws if no rank was added for this student, so
                    // every student needs a matching Add(StudentRank) call.
                    column.Item().Element(e => ComposeAvg(e, _ranks[student.Id]));
                    column.Item().PaddingTop(25).AlignCenter().Element(e => ComposeSigning(e, School.Principal.JobPosition.Name));
                    // Adds a break between pages only, so no blank page follows the last student.
                    if (student != _students.Last()) {
                        column.Item().PageBreak();
                    }
                }
            });
    }

    private void ComposeAvg(IContainer container, StudentRank rank) {
        IContainer CellStyle(IContainer element) => element
            .BorderHorizontal(1)
            .BorderBottom(1)
            .BorderTop(1)
            .BorderColor("#eeeeee")
            .PaddingLeft(5)
            .Padding(2)
            .PaddingVertical(5)
            .AlignLeft()
            .FontFamilyFallback();

        IContainer RightStyle(IContainer element) => element
            .BorderHorizontal(1)
            .BorderColor("#eeeeee")
            .BorderLeft(0.5f)
            .Padding(5)
            .AlignMiddle()
            .AlignRight()
            .FontFamilyFallback();
        
        container
            .AlignRight()
            .Table(table => {
                table.ColumnsDefinition(columns => {
                    columns.ConstantColumn(200);
                    columns.ConstantColumn(70);
                });

                // Four label and value rows follow: the student's average labelled by the
                // humanized averaging method, the rank shown as position over class size (for
                // example "3 / 28"), and the averages of the first and last ranked students.
                table.Cell().Element(CellStyle).Text(rank.AverageMethod.Humanize());
                table.Cell().Element(RightStyle).Text(rank.Avg).SemiBold();
                table.Cell().Element(CellStyle).Text(Lang.Rank);
                table.Cell().Element(RightStyle).Text($"{rank.Rank} / {rank.TotalStudents}").SemiBold();
                table.Cell().Element(CellStyle).Text(string.Format(Lang.Avg__0__of_the_first_ranked_student, rank.AverageMethod.Humanize()));
                table.Cell().Element(RightStyle).Text(rank.AvgFirst);
                table.Cell().Element(CellStyle).Text(string.Format(Lang.Avg__0__of_the_last_ranked_student, rank.AverageMethod.Humanize()));
                table.Cell().Element(RightStyle).Text(rank.AvgLast);
            });
    }
    private void ComposeMarks(IContainer container, IReadOnlyCollection<MarkModel> marks) {
        // One tuple for each distinct name, coefficient and activity combination. The same
        // discipline can therefore appear several times here, and the rows below are reduced to
        // one per name.
        List<(string Name, int Coefficient, string activityName)> disciplines = marks
            .Select(e => (e.Discipline.Name, e.Coefficient, activityName: e.ActivityName))
            .Distinct()
            .ToList();
        
        // Activities are ordered by the most recent exam first. Unnamed activities are dropped, so
        // their marks get no grade cell but still count in the discipline average.
        List<string> activities = marks.OrderByDescending(e => e.ExamDate)
            .Select(e => e.ActivityName)
            .Where(e => !e.IsEmpty())
            .Distinct()
            .ToList();

        container
            .BorderBottom(1)
            .BorderColor(BorderColor)
            .Background(BackgroundColor)
            .Padding(5)
            .Table(table => {
                // Counts the grade columns. Each activity gets as many columns as the largest
                // number of marks any single discipline has in it. Example: activity A with two
                // Math marks and one French mark needs 2, and activity B with one Math mark needs
                // 1, giving 3 columns.
                uint GetSubActivities() {
                    uint colspan = 0;
                    foreach (string activity in activities) {
                        uint subColspan = 0;
                        foreach (var (name, _, _) in disciplines.Where(e => e.activityName == activity)) {
                            subColspan = Math.Max(
                                subColspan,
                                checked((uint)marks.Count(e => e.ActivityName == activity && e.Discipline.Name == name)));
                        }

                        colspan = checked(colspan + subColspan);
                    }

                    return colspan;
                }

                table.ColumnsDefinition(columns => {
                    columns.RelativeColumn(4);
                    columns.RelativeColumn(2); // Credits
                    // The loop condition calls GetSubActivities on each pass and gets the same
                    // total every time.
                    for (int i = 0; i < GetSubActivities(); ++i) {
                        columns.RelativeColumn(2); // Grades
                    }

                    columns.RelativeColumn(2); // Average Coefficient
                    columns.RelativeColumn(3); // Appreciation
                });

                table.Header(header => {
                    header.Cell().Text(Lang.Disciplines).SemiBold();
                    header.Cell().AlignRight().Text(Lang.Credits).SemiBold();
                    foreach (var activity in activities) {
                        // Takes the largest count of marks that any discipline has in this
                        // activity, the same figure GetSubActivities uses, so the header spans
                        // match the grade columns.
                        var span = marks.Max(e => marks
                            .Count(v => v.Discipline.Name == e.Discipline.Name && v.ActivityName == activity));
                        header.Cell().ColumnSpan(checked((uint)span)).BorderLeft(1).BorderRight(1).BorderColor(BorderColor).AlignCenter()
                            .Text(activity.Truncate(10))
                            .SemiBold();
                    }
                    
                    if (_gradingSystem.AverageMethod == GradeAverageMethod.Arithmetic) {
                        header.Cell().AlignCenter().Text(Lang.Avg_).SemiBold();
                    } else {
                        header.Cell().AlignCenter().Text(Lang.Gpa).SemiBold();
                    }
                    header.Cell().AlignCenter().Text(Lang.Appreciations).SemiBold();
                    // Spans every column: name, credits, the grade columns, average and
                    // appreciation, which is the grade column count plus 4. It draws a separator
                    // line under the header.
                    header.Cell().ColumnSpan(checked(GetSubActivities() + 4)).PaddingVertical(5).BorderBottom(1).BorderColor("#000000");
                });

                IContainer CellStyle(IContainer element) => element
                    .FontFamilyFallback()
                    .BorderBottom(1)
                    .BorderTop(1)
                    .BorderRight(1)
                    .BorderColor(BorderColor)
                    .PaddingVertical(2)
                    .PaddingHorizontal(5);
                
                // One row for each discipline name. DistinctBy keeps the first tuple, so if a
                // discipline has different coefficients across activities, only the first one is
                // shown as credits.
                foreach (var discipline in disciplines.DistinctBy(e => e.Name)) {
                    table.Cell()
                        .BorderRight(1)
                        .BorderBottom(1)
                        .BorderTop(1)
                        .BorderColor(BorderColor)
                        .Padding(2)
                        .PaddingVertical(5)
                        .Text(discipline.Name);
                    table.Cell().Element(CellStyle).AlignRight().Text(discipline.Item2.ToString());
                    var orderedMarks = marks.Where(e => e.Discipline.Name == discipline.Name)
                        .OrderBy(e => e.ExamDate)
                        .ToList();
                    foreach (var activity in activities) {
                        var activityMarks = orderedMarks.Where(e => e.ActivityName == activity).ToList();
                        // Matches the header span for this activity, so every row fills the same
                        // number of cells inside the activity block.
                        int maxCount = marks.Where(e => e.ActivityName == activity)
                            .GroupBy(e => e.Discipline.Name)
                            .Max(e => e.Count());
                        // Empty cells come before the grades, which pushes a shorter row's grades
                        // to the right of its block. Example: a block 3 wide with one grade gets
                        // two blanks and then the grade.
                        for (int i = 0; i < maxCount - activityMarks.Count; ++i) {
                            table.Cell();
                        }
                        foreach (var mark in activityMarks) {
                            if (_gradingSystem.AverageMethod == GradeAverageMethod.Arithmetic) {
                                table.Cell().Element(CellStyle).AlignRight().Text(mark.GradeString);
                            }
                            else {
                                table.Cell().Element(CellStyle).AlignCenter().Text(mark.GradeString);
                            }
                        }
                    }

                    // Averages every mark of the discipline, including unnamed activities, over
                    // all dates. The list is never empty because each discipline comes from at
                    // least one mark.
                    var (letter, value) = _gradingSystem.Grade(orderedMarks.Average(e => e.Score));
                    
                    if (_gradingSystem.AverageMethod == GradeAverageMethod.Arithmetic) {
                        table.Cell().Element(CellStyle).AlignRight().Text(letter);
                    } else {
                        table.Cell().Element(CellStyle).AlignCenter().Text(letter);
                    }

                    // The second value from Grade fills the appreciation column in italics.
                    table.Cell()
                        .Padding(2)
                        .PaddingVertical(5)
                        .AlignCenter()
                        .Text(value).Italic();
                }
            });
    }
    
    /// <summary>
    /// Appends a student with all its marks to render into the report card.
    /// </summary>
    /// <param name="student">The student</param>
    /// <param name="marks">The student's marks.</param>
    /// <returns>The current instance.</returns>
    public BulletinBuilder Add(StudentModel student, List<MarkModel> marks) {
        // A null student or mark list is ignored and the builder is returned unchanged.
        if (student is null || marks is null) {
            return this;
        }
        
        if (_students.All(e => e.Id != student.Id)) {
            _students.Add(student);
        } else {
            // When the student is already registered, the new list replaces their previous marks
            // and the original student entry keeps its page position.
            _marks.RemoveAll(e =>e.StudentId == student.Id);
        }

        _marks.AddRange(marks);

        return this;
    }

    /// <summary>
    /// Appends a student rank to the report card.
    /// </summary>
    /// <param name="rank">The student rank.</param>
    /// <returns>The current instance.</returns>
    public BulletinBuilder Add(StudentRank rank) {
        _ranks[rank.StudentId] = rank;
        return this;
    }
    
    /// <summary>
    /// Appends a grading system to the report card.
    /// </summary>
    /// <param name="gradingSystem">The grading system.</param>
    /// <returns>The current instance.</returns>
    public BulletinBuilder With(GradingSystemModel gradingSystem) {
        _gradingSystem = gradingSystem;
        return this;
    }
    
    /// <inheritdoc />
    public override byte[] GetImage() {
        // With no marks at all, an empty array is returned and the base renderer is never called.
        if (!_marks.Any()) {
            return [];
        }

        return base.GetImage();
    }
}
