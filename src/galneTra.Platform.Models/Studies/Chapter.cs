/*
 * Entity for one section of a lesson, with a name, a summary, an optional date range and a done
 * flag.
 */
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Platform.Models.Studies;

/// <summary>
/// Represents a section or division of a lesson.
/// </summary>
public class Chapter
    : RootEntity<Chapter>, IHaveLesson, IHaveName, IDateRange
{

    /// <inheritdoc/>
    public long LessonId { get; set; }

    /// <inheritdoc/>
    public string Name { get; set; }

    public string Summary { get; set; }

    /// <inheritdoc/>
    public DateTimeOffset? StartOn { get; set; }

    /// <inheritdoc/>
    public DateTimeOffset? EndsOn { get; set; }

    public bool IsDone { get; set; }

    #region Navigation properties

    /// <summary>
    /// Bound to LessonId, which is a non-nullable long, so EF treats the link as required and every
    /// chapter must belong to a lesson.
    /// </summary>
    [ForeignKey(nameof(LessonId))]
    public virtual Lesson Lesson { get; set; }

    #endregion

}
