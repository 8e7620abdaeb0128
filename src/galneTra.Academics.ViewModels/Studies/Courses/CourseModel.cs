/*
 * Course view model adding a computed display name plus staff count and weight as text.
 */
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Studies.Courses;

public record CourseModel : CourseCreateForm, IHaveFullName
{
    #region Read properties
    /// <summary>
    /// Recomputed on each read; a null Name concatenates as empty text.
    /// </summary>
    public string FullName => Name + " (" + Number + ")";
    #endregion

    #region Properties
    public string? StaffCount { get; set; }

    public string? WeightString { get; set; }
    #endregion
}
