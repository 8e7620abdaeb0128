/*
 * Adds the owning group's identifier to the course edit fields.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Studies.Courses.Forms;

public record CreateCourseForm : UpdateCourseForm
{
    public Id GroupId { get; set; }
}
