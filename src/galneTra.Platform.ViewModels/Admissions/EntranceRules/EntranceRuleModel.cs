/*
 * Display record for an entrance rule, extending its creation form with the group name and
 * readable labels.
 */
using System.Diagnostics.CodeAnalysis;

using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.ViewModels.Admissions.EntranceRules.Forms;

namespace galneTra.Platform.ViewModels.Admissions.EntranceRules;

public record EntranceRuleModel: CreateEntranceRuleForm
{
    public string Group { get; set; }
    public DemandType DemandType { get; set; }
    public string Name { get; set; }

    public double MarkRequire { get; set; }

    public double MarkMax { get; set; }

    /// <summary>
    /// Set by ModelMapper: minimum-mark text for Mark rules, otherwise the demand type name.
    /// </summary>
    public string Description { get; set; }
}
