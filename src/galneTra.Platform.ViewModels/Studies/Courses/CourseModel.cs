/*
 * Course view model that adds a full display name and text-valued staff count and coefficient.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;

namespace galneTra.Platform.ViewModels.Studies.Courses;

public record CourseModel : CreateCourseForm, IHaveFullName
{
    public string FullName
    {
        // Name "Algebra" with Number 3 gives "Algebra (3)".
        get => Name + " (" + Number + ")";
    }

    public string? StaffCount { get; set; }
    public string? CoefficientString { get; set; }
}
