/*
 * Editable course fields: DisciplineId is a plain auto-property, while the rest go through the
 * base Model's Get and Set keyed by property name, with the getter passing the fallback.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Studies.Courses.Forms;

public record CourseUpdateForm : Model, IHaveDescription
{
    #region Recursive properties
    public Id DisciplineId
    {
        get;
        set;
    }
    #endregion

    #region Properties
    public string? Name
    {
        get => Get<string?>(nameof(Name), null);
        set => Set(value, nameof(Name));
    }

    /// <summary>
    /// Falls back to "Gray"; the ! only silences the nullable warning on Get's return.
    /// </summary>
    public string Color
    {
        get => Get(nameof(Color), "Gray")!;
        set => Set(value, nameof(Color));
    }

    /// <summary>
    /// Whole hours, zero by default, kept separately from SessionDuration.
    /// </summary>
    public int HoursPerWeek
    {
        get => Get(nameof(HoursPerWeek), 0);
        set => Set(value, nameof(HoursPerWeek));
    }

    public TimeSpan SessionDuration
    {
        get => Get(nameof(SessionDuration), TimeSpan.Zero);
        set => Set(value, nameof(SessionDuration));
    }

    public string? Description
    {
        get => Get<string?>(nameof(Description), null);
        set => Set(value, nameof(Description));
    }

    /// <summary>
    /// A course counts as compulsory with weight 1 until these are set otherwise.
    /// </summary>
    public Requirement Requirement
    {
        get => Get(nameof(Requirement), Requirement.Compulsory);
        set => Set(value, nameof(Requirement));
    }

    public int Weight
    {
        get => Get(nameof(Weight), 1);
        set => Set(value, nameof(Weight));
    }
    #endregion
}
