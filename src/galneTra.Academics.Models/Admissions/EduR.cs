/*
 * Stores answers about prior study: whether and how long the person studied, in which school and
 * where, and any examination with its name, score, maximum score and date, plus an education
 * level.
 */
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.Models.Admissions;

public class EduR : RootEntity<EduR>
{
	public bool HaveStudied { get; set; }
	public int StudyDuration { get; set; }
	public bool HaveStudiedIn { get; set; }
	public int StudyInDuration { get; set; }
	public string School { get; set; }
	public string Address { get; set; }
	public bool HadExamination { get; set; }
	public string Examination { get; set; }
	public double ExaminationScore { get; set; }
	public double ExaminationMaxScore { get; set; }
	public DateTimeOffset? ExaminationDate { get; set; }
	public EducationLevel Level { get; set; }
}
