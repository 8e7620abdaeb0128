/*
 * Holds one language record: whether and how long it was studied and studied in, the school and
 * address, the level, and any examination with its score, maximum score and date.
 */
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Admissions;

/// <summary>
/// Has no key back to its admission; the link is the shadow column EF Core adds for
/// Admission.Languages.
/// </summary>
public class EduLang : RootEntity<EduLang>
{
    public bool             HaveStudied            { get; set; }
    public int              StudyDuration          { get; set; }
    public bool             HaveStudiedIn          { get; set; }
    public int              StudyInDuration        { get; set; }
    public string?          School                 { get; set; }
    public string?          Address                { get; set; }
    public EducationLevel   Level                  { get; set; }
    /// <summary>
    /// The examination flag and the examination fields are stored side by side, and this class does
    /// not tie them together.
    /// </summary>
    public bool             HadExamination         { get; set; }
    public string?          Examination            { get; set; }
    public double           ExaminationScore       { get; set; }
    public double           ExaminationMaxScore    { get; set; }
    public DateTimeOffset?  ExaminationDate        { get; set; }
}
