/*
 * Course update fields plus the GroupId a new course is created under, as a plain auto-property.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Studies.Courses.Forms;

public record CourseCreateForm : CourseUpdateForm
{
    #region Recursive properties
    public Id GroupId
    {
        get;
        set;
    }
    #endregion
}
