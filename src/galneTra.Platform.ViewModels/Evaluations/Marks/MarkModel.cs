/*
 * Holds one exam mark for display by extending the mark creation form. It adds staff, discipline,
 * track and activity identifiers, ready-made strings for grade, coefficient, rank and colours, and
 * nested discipline and grading-system models.
 */
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.Platform.ViewModels.Evaluations.Marks.Forms;
using galneTra.Platform.ViewModels.Studies.Disciplines;

namespace galneTra.Platform.ViewModels.Evaluations.Marks;

public record MarkModel : CreateMarkForm, IHaveFullName, IHaveOptionalPhoto
{
    public Id StaffId { get; set; }
    public Id DisciplineId { get; set; }
    public Id TrackId { get; set; }
    public Id ActivityId { get; set; }
    public Id? PhotoId { get; set; }
    public string? Group { get; set; }
    /// <summary>
    /// This record never derives CoefficientString from this number, so callers set both.
    /// </summary>
    public int Coefficient { get; set; }
    public string? ActivityName { get; set; }
    public string? CoefficientString { get; set; }
    public string? GradeString { get; set; }
    public string? PassedColor { get; set; }
    public string? Rank { get; set; }
    public DateTimeOffset ExamDate { get; set; }
    /// <summary>
    /// Kept as text, unlike ExamDate, so it is formatted before it is set.
    /// </summary>
    public string? CorrectDate { get; set; }
    public string? Corrector { get; set; }
    public string? FullName { get; set; }
    public string? Color { get; set; }
    public DisciplineModel? Discipline { get; set; }
    public double Max { get; set; }
    public GradeRepresentation Representation { get; set; }
    public GradingSystemModel GradingSystem { get; set; }
}
