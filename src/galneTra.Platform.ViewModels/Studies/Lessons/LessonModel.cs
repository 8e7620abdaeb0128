/*
 * Lesson view model that adds a display colour and a chapter list to the inherited lesson creation
 * fields.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Studies.Lessons.Forms;

namespace galneTra.Platform.ViewModels.Studies.Lessons;

public record LessonModel : CreateLessonForm, IHaveName, IHaveDescription, IDateRange<DateTime?>
{
    public string Color { get; set; } = "LightSeaGreen";
    /// <summary>
    /// Record equality compares this collection by reference, not by its contents.
    /// </summary>
    public ObservableCollection<Chapter> Chapters { get; set; } = [];
}
