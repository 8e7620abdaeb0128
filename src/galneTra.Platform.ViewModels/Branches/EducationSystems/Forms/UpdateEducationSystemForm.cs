/*
 * Holds the editable settings of an education system: names, duration, specialization, grade
 * naming, diploma, and the rules on prerequisite levels and on parallel groups, tracks and
 * sections. Each property keeps its value through the inherited Model Get and Set calls rather
 * than its own field. Each Display attribute takes its label from a key in Resources.Resources.
 * The create form and the full model inherit from this record, so a property added here appears in
 * all three.
 */
using galneTra.Platform.Standard.Models;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;
public record UpdateEducationSystemForm : Model
{
    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Name))]
    public string Name { get => Get<string>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Description))]
    public string Description { get => Get<string>(); set => Set(value); }


    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.EducationLevelName))]
    public string LevelName { get => Get<string>(); set => Set(value); }

    /// <summary>
    /// Nullable, so null means no duration was entered; the unit is not fixed by this record.
    /// </summary>
    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Duration))]
    public int? Duration { get => Get<int?>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Specialization))]
    public string Specialization { get => Get<string>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.isGroupNaming))]
    public string GradeNaming { get => Get<string>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Diploma))]
    public string Diploma { get => Get<string>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.PreviewLevelCompleteRequire))]
    public bool PreviewLevelCompleteRequire { get => Get<bool>(); set => Set(value); }

    /// <summary>
    /// The three parallel flags are independent, each one covering groups, tracks or sections on
    /// its own.
    /// </summary>
    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.isParallelGroupAllowed))]
    public bool ParallelGroupAllowed { get => Get<bool>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.isParallelTrackAllowed))]
    public bool ParallelTrackAllowed { get => Get<bool>(); set => Set(value); }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.isParallelSectionAllowed))]
    public bool ParallelSectionAllowed { get => Get<bool>(); set => Set(value); }
}
