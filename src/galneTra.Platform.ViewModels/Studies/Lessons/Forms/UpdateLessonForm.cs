/*
 * Editable lesson fields kept as plain auto-properties, not stored through the base Model's Get
 * and Set.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Studies.Lessons.Forms;


public record UpdateLessonForm : Model
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public bool IsDone  { get; set; }
    public DateTime? StartOn { get; set; }
    public DateTime? EndsOn  { get; set; }
}
