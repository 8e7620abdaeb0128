/*
 * Links one timetable entry to a recurrence rule, a discipline, an activity and a room through
 * nullable foreign keys, and owns the marks recorded against it. Configure sets up the marks
 * relationship. It also makes Entity Framework Core load seven navigations, the rule among them,
 * whenever a schedule is queried.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Schedules;

/// <summary>
/// This class refers to the timetable of the instructor.
/// </summary>
public partial class Schedule : RootEntity<Schedule>, IHaveDiscipline<long?>, IHaveRRule
{
    /// <summary>
    /// Every key is nullable, so each link is optional and the matching navigation may be null.
    /// </summary>
    public long? RRuleId { get; set; }

    public long? TeacherId { get; set; }

    public long? ActivityId { get; set; }

    public long? DisciplineId { get; set; }

    public long? RoomId { get; set; }
    /// <summary>
    /// [Obsolete("Use RRule.StartOn instead")]
    /// </summary>
    [Obsolete("Use RRule.StartOn instead")]
    public DateTimeOffset? StartOn { get; set; }
    /// <summary>
    /// [Obsolete("Use RRule.EndsOn instead")]
    /// </summary>
    [Obsolete("Use RRule.EndsOn instead")]
    public DateTimeOffset? EndsOn { get; set; }
    /// <summary>
    /// [Obsolete("Use RRule.Freq instead")]
    /// </summary>
    [Obsolete("Use RRule.Freq instead")]
    public string? RecurrenceDays { get; set; } = default!;
    /// <summary>
    /// [Obsolete("Use RRule.StartAt instead")]
    /// </summary>
    [Obsolete("Use RRule.StartAt instead")]
    public TimeOnly StartAt { get; set; }
    /// <summary>
    /// [Obsolete("Use RRule.EndAt instead")]
    /// </summary>
    [Obsolete("Use RRule.EndAt instead")]
    public TimeOnly EndsAt { get; set; }
    public virtual RRule? RRule { get; set; } = default!;
    public virtual Discipline? Discipline { get; set; } = default!;
    public virtual Activity? Activity { get; set; } = default!;

    public virtual Room? Room { get; set; } = default!;

    /// <summary>
    /// This stays null until it is assigned or loaded. Each Mark points back through its Schedule
    /// navigation, as Configure declares.
    /// </summary>
    public virtual ICollection<Mark>? Marks { get; set; }


    public override void Configure(EntityTypeBuilder<Schedule> builder)
    {
        builder.HasMany(e => e.Marks)
            .WithOne(e => e.Schedule);

        // AutoInclude makes every Schedule query eager-load these navigations unless the query
        // calls IgnoreAutoIncludes. A loaded schedule therefore arrives with its rule, discipline,
        // teacher, activity, room, supervisors and graders without an explicit Include, at the
        // cost of those joins on every query.
        builder.Navigation(e => e.RRule).AutoInclude();
        builder.Navigation(e => e.Discipline).AutoInclude();
        builder.Navigation(e => e.Teacher).AutoInclude();
        builder.Navigation(e => e.Activity).AutoInclude();
        builder.Navigation(e => e.Room).AutoInclude();
        builder.Navigation(e => e.Supervisors).AutoInclude();
        builder.Navigation(e => e.Graders).AutoInclude();
    }
}
