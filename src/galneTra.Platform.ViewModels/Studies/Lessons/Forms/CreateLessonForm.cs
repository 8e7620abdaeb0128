/*
 * Adds the identifiers of the discipline and campaign that a new lesson is created under.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Studies.Lessons.Forms;

public record CreateLessonForm : UpdateLessonForm
{
    public Id DisciplineId { get; set; }
    public Id CampaignId { get; set; }
}
