namespace galneTra.Academics.Models.Groups;

/// <summary>
/// Kind of education an education system gives (the tracks' rules and diplomas are read by it).
/// </summary>
[Flags]
public enum EducationCategory
{
    General = 0,
    HigherEducation = 1,
    VocationalTraining = 2,
}
