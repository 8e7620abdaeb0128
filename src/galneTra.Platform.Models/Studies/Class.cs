/*
 * Entity for a class that ties one group, one discipline and one activity together through
 * required ids. It also has optional campaign and term links, an optional date range and
 * session-planning values. The planning values are independent TimeSpan, enum and int fields, and
 * the class holds no logic that relates them.
 */
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Studies;

/// <summary>
/// Pins the table name to Classes.
/// </summary>
[Table("Classes")]
public class Class
   : RootEntity<Class>, IHaveDiscipline, IHaveCampaign<long?>,  IDateRange, IHaveName, IHaveDescription
{

    /// <summary>
    /// GroupId, DisciplineId and ActivityId are non-nullable, so their navigations are required
    /// links, while CampaignId and TermId are nullable and so optional.
    /// </summary>
    public long GroupId { get; set; }

    public long DisciplineId { get; set; }

    public long ActivityId { get; set; }

    /// <summary>
    /// The campaign.
    /// </summary>
    public long? CampaignId { get; set; }

    /// <summary>
    /// The term.
    /// </summary>
    public long? TermId { get; set; }

    /// <inheritdoc/>
    public string Name { get; set; }

    /// <summary>
    /// Gets the description.
    /// </summary>
    public string Description { get; set; }

    #region SessionPlanning

    /// <summary>
    /// TotalTime is stored in a column named TimeSpan, so raw SQL or views over the table must use
    /// that name.
    /// </summary>
    [Column(name: "TimeSpan")]
    public TimeSpan TotalTime { get; set; }

    public TimeUnit TimeUnit { get; set; }

    public TimeSpan MaxDaily { get; set; }

    /// <summary>
    /// Separate from Discipline.SessionDuration; nothing here copies one into the other.
    /// </summary>
    public TimeSpan SessionDuration { get; set; }

    ///The number or letter used to indicate the relative order in which things (e.g., competitors in a race or students in a class) are ranked.
    public int Priority { get; set; }

    public TimePreference TimePreference { get; set; }

    #endregion

    /// <inheritdoc/>
    public DateTimeOffset? StartOn { get; set; }

    /// <inheritdoc/>
    public DateTimeOffset? EndsOn { get; set; }

    #region Navigation properties

    /// <summary>
    /// The group
    /// </summary>
    [ForeignKey(nameof(GroupId))]
    public virtual Group Group { get; set; }

    /// <summary>
    /// The discipline
    /// </summary>
    [ForeignKey(nameof(DisciplineId))]
    public virtual Discipline Discipline { get; set; }

    /// <summary>
    /// Campaign reference
    /// </summary>
    [ForeignKey(nameof(CampaignId))]
    public virtual Campaign Campaign { get; set; }

    /// <summary>
    /// Term reference
    /// </summary>
    [ForeignKey(nameof(TermId))]
    public virtual Term Term { get; set; }

    [ForeignKey(nameof(ActivityId))]
    public virtual Activity Activity { get; set; }

    #endregion

}
