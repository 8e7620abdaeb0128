/*
 * Discipline view model holding full course models.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.Platform.ViewModels.Studies.Disciplines.Forms;

namespace galneTra.Platform.ViewModels.Studies.Disciplines;

public record DisciplineModel : CreateDisciplineForm
{
    /// <summary>
    /// Hides the inherited Courses and is null until assigned.
    /// </summary>
    public ObservableCollection<CourseModel> Courses { get; set; }
}
