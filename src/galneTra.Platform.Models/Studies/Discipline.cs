/*
 * Entity for a subject. It holds descriptive strings, session settings, an optional hourly rate
 * and a schedule option, plus collections of related activities, lessons, classes, schedules and
 * courses.
 */
using galneTra.Platform.Models.Foundation;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schedules;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Studies;

public class Discipline
   : RootEntity<Discipline>, IHaveName
{

    #region Properties

    public string Name { get; set; }

    public string Number { get; set; }

    public string Category { get; set; }

    public string Description { get; set; }

    public string StudyLanguage { get; set; }

    public bool IsTaught { get; set; }

    /// <summary>
    /// Price per hour
    /// </summary>
    [Obsolete]
    public virtual Money HourlyRate { get; set; }

    public TimeSpan SessionDuration { get; set; }

    /// <summary>
    /// Plain int, with no range check here.
    /// </summary>
    public int SessionsPerWeek { get; set; }

    /// <summary>
    /// Schedule options for this discipline
    /// </summary>
    public virtual Availability ScheduleOption { get; set; }

    #endregion

    #region Navigation properties

    public virtual ICollection<Activity> Activities { get; set; }

    public virtual ICollection<Lesson> Lessons { get; set; }

    public virtual ICollection<Class> Classes { get; set; }

    public virtual ICollection<Schedule> Schedules { get; set; }

    public virtual ICollection<Course> Courses { get; set; }

    #endregion

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<Discipline> builder)
    {
        // Maps HourlyRate as an optional one-to-one link. Its key is a shadow column,
        // HourlyRateId, on the discipline row, because the class declares no such property.
        builder
          .HasOne(e => e.HourlyRate)
          .WithOne()
          .HasForeignKey<Discipline>("HourlyRateId")
          .IsRequired(false);

        // AutoInclude loads HourlyRate with every discipline query unless that query calls
        // IgnoreAutoIncludes.
        builder.Navigation(e => e.HourlyRate).AutoInclude();
    }

}
