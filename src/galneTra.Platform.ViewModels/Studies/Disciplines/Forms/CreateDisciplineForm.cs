/*
 * Adds the owning group's identifier and course creation forms to the discipline edit fields.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;

namespace galneTra.Platform.ViewModels.Studies.Disciplines.Forms;

public record CreateDisciplineForm : UpdateDisciplineForm
{
    public Id GroupId { get; set; }
    /// <summary>
    /// Hides the base Courses list; the two are separate collections.
    /// </summary>
    public ObservableCollection<CreateCourseForm> Courses { get; set; } = [];
}
