/*
 * Groups multiple-choice questions into a test held in one required schedule. Its questions link
 * to QcmQuestion.QcmTests as a many-to-many relationship.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Examinations;

public class QcmTest(
) : RootEntity<QcmTest>(
), IHaveName
{
    #region Properties
    public long ScheduleId { get; set; }
    public string? Name { get; set; }
    public bool IsAutomated { get; set; }

    #endregion


    #region Navigation Properties

    public virtual Schedule? Schedule { get; set; }

    public virtual ICollection<QcmQuestion> Questions { get; set; } =
        new HashSet<QcmQuestion>();

    #endregion
}
