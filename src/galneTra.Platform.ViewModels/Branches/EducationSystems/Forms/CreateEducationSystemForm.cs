/*
 * Adds the values set at creation to the update fields: the grading system Id, the education level
 * and the study system.
 */
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.ReModeling.Map;

using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;
public record CreateEducationSystemForm : UpdateEducationSystemForm
{
    public Id GradingSystemId { get; set; }

    /// <summary>
    /// Level is nullable, so it may stay unset, and MapTo names EducationSystem.Level as its
    /// mapping target.
    /// </summary>
    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.EducationLevel))]
    [MapTo(nameof(EducationSystem.Level))]
    public EducationLevel? Level { get; set; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.StudySystem))]
    public StudySystem StudySystem { get; set; }
}
