/*
 * Defines a school-scoped activity entity. It holds a name, a description, a colour string, five
 * requirement flags and an integer coefficient. It also has collection navigations to rooms,
 * classes, disciplines, schedules and group links. None of the collections has an initializer, so
 * each is null on a newly constructed instance until it is assigned or loaded.
 */
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Studies;

/// <summary>
/// Represents a specific business activity within a school.
/// </summary>
[Auditable]
public class Activity
   : SchoolEntity<Activity>, IHaveName,
     IHaveDescription
{

    /// <inheritdoc/>
    public string Name { get; set; }

    /// <summary>
    ///  Gets or sets the description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Free-form string; no format is checked here.
    /// </summary>
    public string Color { get; set; }

    /// <summary>
    /// These boolean flags are stored values only; this class runs no logic on them.
    /// </summary>
    public bool IsGraded { get; set; }

    public bool IsAttendanceTaken { get; set; }

    public bool IsStaffRequired { get; set; }

    public bool IsRoomRequired { get; set; }

    /// <summary>
    /// Is the discipline required to be evaluated
    /// </summary>
    public bool IsDisciplineRequired { get; set; }

    /// <summary>
    /// Plain int with no range attribute, so zero or negative values are stored as given.
    /// </summary>
    public int Coefficient { get; set; }

    #region Navigation properties

    /// <summary>
    /// Gets or sets the rooms.
    /// </summary>
    public virtual ICollection<Room> Rooms { get; set; }

    /// <summary>
    /// Gets or sets the courses.
    /// </summary>
    public virtual ICollection<Class> Classes { get; set; }

    /// <summary>
    /// Gets or sets the topics.
    /// </summary>
    /// <value>The topics.</value>
    public virtual ICollection<Discipline> Disciplines { get; set; }

    public virtual ICollection<Schedule> Schedules { get; set; }

    /// <summary>
    /// Default attendees
    /// </summary>
    public virtual ICollection<GroupActivity> Groups { get; set; }

    #endregion

}
