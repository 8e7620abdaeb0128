/*
 * Discipline fields for creation, adding GroupId and a list of course creation forms that starts
 * empty.
 */
using System.Collections.ObjectModel;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Studies.Disciplines.Forms;

public record DisciplineCreateForm : DisciplineUpdateForm
{
    #region Recursive properties
    public Id GroupId
    {
        get;
        set;
    }

    /// <summary>
    /// Hides the base Courses list, so code holding this object as a DisciplineUpdateForm reaches
    /// that other list instead.
    /// </summary>
    public ObservableCollection<CourseCreateForm> Courses
    {
        get;
        set;
    } = [];
    #endregion
}
