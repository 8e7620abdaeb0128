/*
 * Editable discipline fields, name, study language, description and weekly session shape, read and
 * written through the base Model's Get and Set keyed by property name.
 */
using System.Collections.ObjectModel;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Studies.Disciplines.Forms;

public record DisciplineUpdateForm : Model, IHaveDescription, IHaveName
{
    #region Properties
    public string? Name
    {
        get => Get<string?>(nameof(Name), null);
        set => Set(value, nameof(Name));
    }

    public string? StudyLanguage
    {
        get => Get<string?>(nameof(StudyLanguage), null);
        set => Set(value, nameof(StudyLanguage));
    }

    public string? Description
    {
        get => Get<string?>(nameof(Description), null);
        set => Set(value, nameof(Description));
    }

    /// <summary>
    /// SessionDuration and SessionsPerWeek both fall back to zero until set.
    /// </summary>
    public TimeSpan SessionDuration
    {
        get => Get(nameof(SessionDuration), TimeSpan.Zero);
        set => Set(value, nameof(SessionDuration));
    }

    public int SessionsPerWeek
    {
        get => Get(nameof(SessionsPerWeek), 0);
        set => Set(value, nameof(SessionsPerWeek));
    }
    #endregion

    #region Recursive properties
    /// <summary>
    /// Starts as a new empty collection for each instance and is a plain auto-property, so it stays
    /// outside the keyed storage.
    /// </summary>
    public ObservableCollection<CourseUpdateForm> Courses
    {
        get;
        set;
    } = [];
    #endregion
}
