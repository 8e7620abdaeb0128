/*
 * Discipline edit fields kept in the base Model's named storage through Get and Set; only Courses
 * is a plain property.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;

namespace galneTra.Platform.ViewModels.Studies.Disciplines.Forms;

public record UpdateDisciplineForm : Model, IHaveDescription, IHaveName
{
    public string? Name
    {
        // Get is keyed with nameof, so renaming the property keeps the key matching.
        get => Get<string?>(nameof(Name));
        set => Set(value);
    }
    public string? StudyLanguage
    {
        get => Get<string?>(nameof(StudyLanguage));
        set => Set(value);
    }
    public string? Description
    {
        get => Get<string?>(nameof(Description));
        set => Set(value);
    }
    public TimeSpan SessionDuration
    {
        // The fallback passed to Get is a zero TimeSpan.
        get => Get(nameof(SessionDuration), new TimeSpan());
        set => Set(value);
    }
    public int SessionsPerWeek
    {
        get => Get(nameof(SessionsPerWeek), 0);
        set => Set(value);
    }
    /// <summary>
    /// Derived forms hide this list with their own Courses.
    /// </summary>
    public ObservableCollection<UpdateCourseForm> Courses { get; set; } = [];
}
