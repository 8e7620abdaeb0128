/*
 * Defines an entrance requirement for a group: a DemandType, a required mark and a maximum mark,
 * plus the submissions made against the rule.
 */
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Admissions;

public class EntranceRule : RootEntity<EntranceRule>, IHaveName
{
    public string? Name { get; set; }
    public long EntranceRuleId { get; set; }
    /// <summary>
    /// Non-nullable, so every rule must belong to a group; the Group navigation is resolved through
    /// this column.
    /// </summary>
    public long GroupId { get; set; }
    public DemandType DemandType { get; set; }
    /// <summary>
    /// Both marks are doubles, so fractional marks can be stored.
    /// </summary>
    public double MarkRequire { get; set; }
    public double MarkMax { get; set; }
    public string? Description { get; set; }

    #region Navigations
    [ForeignKey("GroupId")]
    public virtual Group Group { get; set; }
    /// <summary>
    /// Pairs with Submission.Rule through Submission.RuleId.
    /// </summary>
    public virtual ICollection<Submission> Submissions { get; set; } = new HashSet<Submission>();
    #endregion
}
